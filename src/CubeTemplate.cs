/// <summary>
/// 砝码(圆盘)模板: one row per disc key, Cube001 to Cube023. Each background has its run of discs
/// (Background_001 Cube001-Cube003, 002 Cube005-Cube007 ... 006 Cube021-Cube023), the last of a
/// run being the cards' revive disc; Cube004 is the bouncing disc of the bonus cards.
/// </summary>
public class CubeTemplate : DataTemplate<CubeTemplate>
{
    /// <summary>
    /// 是否弹跳砝码
    /// </summary>
    public bool bounce;

    /// <summary>
    /// 预制体名 (Entities/Item/Prefab/)
    /// </summary>
    public string prefab;

    /// <summary>
    /// 击中粒子名 (UI/Prefab/Drop/)
    /// </summary>
    public string dropParticle;

    /// <summary>
    /// 二级拖尾名 (UI/Prefab/Trail/)
    /// </summary>
    public string trail2;

    protected override void Fill()
    {
        string[] colors = { "yellow", "blue", "pink", "green", "purple", "orange" };
        for (int i = 1; i <= 23; i++)
        {
            if (i % 4 == 0 && i != 4)
            {
                continue;
            }
            CubeTemplate row = Add(string.Format("Cube{0:D3}", i));
            row.bounce = i == 4;
            row.prefab = row.key;
            row.dropParticle = row.bounce ? "drop_white" : "drop_" + colors[(i - 1) / 4];
            row.trail2 = "trail2_" + colors[(i - 1) / 4];
        }
    }
}
