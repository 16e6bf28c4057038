using UnityEngine;

/// <summary>
/// Plain data for one ripple wave. It holds values only and has no behaviour of its own.
/// </summary>
public class LBWaveInfo {
    /// <summary>
    /// 持续时间.
    /// </summary>
    public float Time;
    /// <summary>
    /// 速度.
    /// </summary>
    public float MoveSpeed;
    /// <summary>
    /// 最大范围.
    /// </summary>
    public float MaxRange;
    /// <summary>
    /// 频率个数.
    /// </summary>
    public float Frequency;
    /// <summary>
    /// 最大消耗时间.
    /// </summary>
    public float Duration;
    /// <summary>
    /// 频率衰减速度.
    /// </summary>
    public float Damping;
    /// <summary>
    /// 销毁时期的速度衰减.
    /// </summary>
    public float DestoryDamping;
    /// <summary>
    /// 销毁时期的销毁延时.
    /// </summary>
    public float DestoryDelay;
    /// <summary>
    /// 位置.
    /// </summary>
    public Vector2 Position;
}
