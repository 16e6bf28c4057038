/// <summary>
/// 砝码移动速度 (team B, hard tables): keyed by the disc's place in its band, "1" to "4"; the two
/// highest discs of a band slide, towards each other.
/// </summary>
public class SpeedHardTemplate : DataTemplate<SpeedHardTemplate>
{
    /// <summary>
    /// 横向速度
    /// </summary>
    public float speed;

    protected override void Fill()
    {
        Add("1").speed = 0f;
        Add("2").speed = 0f;
        Add("3").speed = 3f;
        Add("4").speed = -3f;
    }
}
