/// <summary>
/// 砝码移动速度 (team A): keyed by the disc's place in its band, "1" (lowest) to "4"; the
/// highest disc of a band slides.
/// </summary>
public class SpeedTemplate : DataTemplate<SpeedTemplate>
{
    /// <summary>
    /// 横向速度
    /// </summary>
    public float speed;

    protected override void Fill()
    {
        Add("1").speed = 0f;
        Add("2").speed = 0f;
        Add("3").speed = 0f;
        Add("4").speed = 2f;
    }
}
