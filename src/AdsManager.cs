/*
 * Bridges WJUtils ad callbacks to MTHelper.TrackADS and to game-state changes. Awake subscribes to
 * the static interstitial, rewarded-video and click events, and each handler reports a stage code:
 * 1 at start, 2 on close or earned reward, 3 on cancel, 4 on click. The rewarded-video close
 * handler also picks the next game state.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static float Time_Last_InsertAds = 0;
    /// <summary>
    /// FailedDialog increments this before each revive video, so the reward keys run ReviveGame1,
    /// ReviveGame2 and so on.
    /// </summary>
    public static int PlayVideoTime = 0;
	
	void Awake () {
        WJUtils.onInterstitialStart += OnInserAdsStart;
        WJUtils.onInterstitialStop += OnInserAdsClose;

        WJUtils.OnGetFreeRewardVideoStart += OnRewardAdsStart;
        WJUtils.OnGetFreeRewardVideoClose += OnRewardAdsClose;
        WJUtils.onAdsClick += OnAdsClick;
    }

	void OnInserAdsStart()
    {
        Debug.Log("-------------OnInserAdsStart------------");

        MTHelper.TrackADS(1, Common.s_preAdsType, MTHelper.ADS_FAILED.None);
    }
    void OnInserAdsClose()
    { 
        Debug.Log("-------------OnInserAdsClose------------");

        // Records when the interstitial closed, in seconds of real time since startup.
        Common.s_preShowChartBoost = Time.realtimeSinceStartup;
        MTHelper.TrackADS(2, Common.s_preAdsType, MTHelper.ADS_FAILED.None);
    } 
    void OnRewardAdsStart(string getFreeLockKey, int rewarded)
    {
        MTHelper.TrackADS(1, (int)Common.AdsType.RewardedVideo, MTHelper.ADS_FAILED.None);
    }
    void OnRewardAdsClose(string getFreeLockKey,int rewarded)
    {
        Debug.Log("===========RewardAdsCallback: " + getFreeLockKey + "==="+WJUtils.IsGetFreeUnlocked(getFreeLockKey));

        // An unlocked key means the video earned its reward, so the run revives; otherwise the
        // round restarts.
        if (WJUtils.IsGetFreeUnlocked(getFreeLockKey))
        {
            MTHelper.TrackADS(2, (int)Common.AdsType.RewardedVideo, MTHelper.ADS_FAILED.None);
            PUtils.setGameState<GameReviveState>();
        }
        else
        {
            MTHelper.TrackADS(3, (int)Common.AdsType.RewardedVideo, MTHelper.ADS_FAILED.UserCancel);
            PUtils.setGameState<GameStartState>();
        }
    }
    void OnAdsClick(int action)
    {
        // Action 1 is a banner, 2 an interstitial typed by Common.s_preAdsType and 3 a rewarded
        // video; any other value is ignored.
        if (action == 1)
        {
            MTHelper.TrackADS(4, (int)Common.AdsType.Banner, MTHelper.ADS_FAILED.None);

            MTHelper.TrackAppsflyerAndFacebook("click banner");
        }

        else if (action == 2)
        {
            MTHelper.TrackADS(4,Common.s_preAdsType , MTHelper.ADS_FAILED.None);

            MTHelper.TrackAppsflyerAndFacebook("click inter");
        }
        else if (action == 3)
        {
            MTHelper.TrackADS(4, (int)Common.AdsType.RewardedVideo, MTHelper.ADS_FAILED.None);
            MTHelper.TrackAppsflyerAndFacebook("click rewarded");
        }

    }       
}
