/// <summary>
/// 球皮肤模板: Sphere_01 to Sphere_04, each unlocked after unlcokValue login days.
/// </summary>
public class SkinTemplate : DataTemplate<SkinTemplate>
{
    /// <summary>
    /// 解锁所需登录天数
    /// </summary>
    public int unlcokValue;

    protected override void Fill()
    {
        Add("Sphere_01").unlcokValue = 0;
        Add("Sphere_02").unlcokValue = 2;
        Add("Sphere_03").unlcokValue = 4;
        Add("Sphere_04").unlcokValue = 7;
    }
}
