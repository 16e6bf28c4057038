using UnityEngine;

/// <summary>
/// Common, ads part: interstitials with their cooldown, the rating prompt, and the ad type codes
/// reported to MTHelper.
/// </summary>
public partial class Common
{
    /// <summary>
    /// 广告类型, as reported by MTHelper.TrackADS. The interstitial callers pass their own codes,
    /// 2 after a level and 4 on coming back to the game.
    /// </summary>
    public enum AdsType
    {
        Banner = 1,
        RewardedVideo = 3
    }

    /// <summary>
    /// Seconds that must pass after an interstitial before the next one, for a player who gave
    /// both consents (Gdpr.ChartBoostHasCD).
    /// </summary>
    public const float ChartBoostCoolDown = 60f;

    /// <summary>
    /// The type code of the last interstitial asked for.
    /// </summary>
    public static int s_preAdsType = 2;

    /// <summary>
    /// Time.realtimeSinceStartup when the last interstitial was shown or closed.
    /// </summary>
    public static float s_preShowChartBoost = -ChartBoostCoolDown;

    /// <summary>
    /// Shows an interstitial at the location unless the cooldown holds it back: with useCoolDown,
    /// and while fewer than ChartBoostCoolDown seconds have passed since the last one, nothing is
    /// shown. restartCoolDown starts the cooldown again from now when one is shown.
    /// </summary>
    public static void ShowChartBoostTime(bool useCoolDown, bool restartCoolDown, WJUtils.ChartboostLocation location, int adsType)
    {
        if (useCoolDown && Gdpr.ChartBoostHasCD() && Time.realtimeSinceStartup - s_preShowChartBoost < ChartBoostCoolDown)
        {
            return;
        }
        s_preAdsType = adsType;
        if (restartCoolDown)
        {
            s_preShowChartBoost = Time.realtimeSinceStartup;
        }
        WJUtils.ShowInterstitial(location);
    }

    /// <summary>
    /// Asks for a rating once per install.
    /// </summary>
    public static void ShowFirstTimeRate()
    {
        if (PlayerPrefs.GetInt("FirstTimeRate", 0) == 1)
        {
            return;
        }
        PlayerPrefs.SetInt("FirstTimeRate", 1);
        PlayerPrefs.Save();
        WJUtils.PromptForRating("", "If you like this game please rate it to keep free updates coming. Thanks!", "https://play.google.com/store/apps/details?id=com.example.bounceup", false);
    }
}
