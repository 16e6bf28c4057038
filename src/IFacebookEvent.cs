/// <summary>
/// Facebook 事件统计接口，各平台各自实现
/// </summary>
public interface IFacebookEvent
{
    void logPurchaseEvent(string price, string currency);

    void logCustomEvent(string eventName, string parameters);
}
