/*
 * Gathers small game-wide helpers: a tablet test by screen aspect ratio, prefab instantiation with
 * a chosen active state, sound effects held back by the WJSound2D mute flags, and banner ads
 * skipped once Store reports a purchase. ShowAds relies on IsInAppPurchased, and PlaySoundEffect
 * relies on IsPlaySoundEffect.
 */
using UnityEngine;

/// <summary>
/// 游戏通用功能：设备判断、弹框实例化、音效、广告、内购
/// </summary>
public partial class Common
{
    public enum AdsPosition
    {
        Bottom,
    }

    /// <summary>
    /// 是否是 iPad：按屏幕长宽比判断（iPad 4:3，手机 16:9 或更长）
    /// </summary>
    public static bool IsIpad()
    {
        float longSide = Mathf.Max(Screen.width, Screen.height);
        float shortSide = Mathf.Min(Screen.width, Screen.height);
        // A 640 x 1136 screen gives 1136 / 640 = 1.775, so it counts as a phone; 768 x 1024 gives
        // 1.333, so it counts as an iPad.
        return longSide / shortSide < 1.5f;
    }

    /// <summary>
    /// 实例化弹框预制体到 parent 下，active 指定是否激活
    /// </summary>
    public static GameObject InstantiateDump(string prefabPath, GameObject parent, bool active)
    {
        GameObject go = WJUtils.InstantiatePrefab(prefabPath, parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// 音效是否可以播放（没有被静音）
    /// </summary>
    public static bool IsPlaySoundEffect(string soundKey)
    {
        // The key does not change the result; the global mute and the effects-only mute must both
        // be off.
        return !WJSound2D.Mute && !WJSound2D.MuteSoundEffect;
    }

    public static void PlaySoundEffect(string soundKey)
    {
        if (IsPlaySoundEffect(soundKey))
        {
            WJSound2D.PlayEffect(soundKey);
        }
    }

    public static void ShowAds(AdsPosition position)
    {
        if (!IsInAppPurchased())
        {
            // The enum is passed as its int value, so Bottom sends 0.
            WJUtils.ShowAds((int)position);
        }
    }

    /// <summary>
    /// 是否已经内购（去广告）
    /// </summary>
    public static bool IsInAppPurchased()
    {
        return Store.IsPurchased();
    }
}
