// Stands in for a new app process of the studio's SDK bridge WJUtils, for a host that starts the app again in the same
// process (tests): the bridge forgets what the last run left in it (click times, unlocked videos, notifications set,
// banner, the more-games data, the ad and consent event handlers).
public static partial class WJUtils
{
    public static void ResetForStandIn()
    {
        sLastClick.Clear();
        sUnlocked.Clear();
        LocalNotifications.Clear();
        sAdsVisible = false;
        sMoreGameId = null;
        OnShowGDPRDialog = null;
        onInterstitialStart = onInterstitialStop = null;
        OnGetFreeRewardVideoStart = OnGetFreeRewardVideoClose = null;
        onAdsClick = null;
    }
}
