// Stands in for the native half of the studio's SDK bridge WJUtils (ads, consent dialog, device,
// notifications, Game Center): a rewarded video is always ready, plays at once and closes rewarded,
// its key unlocked for that play only; an interstitial raises its start and stop events; the
// consent dialog event comes once per install, on the first frame after Start, for a player the
// host marks as in the EU; notifications and Game Center only log and keep what they were asked.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class WJUtils
{
    public enum ChartboostLocation
    {
        HomeScreen,
        LevelComplete
    }

    /// <summary>
    /// Host switch: whether this player counts as in the EU (off unless the host sets it).
    /// </summary>
    public static bool IsEUPlayerForStandIn = false;

    /// <summary>
    /// The local notifications now set, as added.
    /// </summary>
    public static readonly List<string> LocalNotifications = new List<string>();

    public static event Action OnShowGDPRDialog;
    public static event Action onInterstitialStart;
    public static event Action onInterstitialStop;
    public static event Action<string, int> OnGetFreeRewardVideoStart;
    public static event Action<string, int> OnGetFreeRewardVideoClose;
    public static event Action<int> onAdsClick;

    private const string GDPR_ASKED_KEY = "WJUtils.GDPRDialogShown";
    private static readonly HashSet<string> sUnlocked = new HashSet<string>();
    private static bool sGdprCheckPending = false;
    private static string sMoreGameId = null;

    public static void Start(string appId, string appKey)
    {
        Debug.Log("WJUtils.Start " + appId);
        if (!sGdprCheckPending)
        {
            sGdprCheckPending = true;
            StandIn.onAfterUpdate += CheckGDPRDialog;
        }
    }

    private static void CheckGDPRDialog()
    {
        StandIn.onAfterUpdate -= CheckGDPRDialog;
        sGdprCheckPending = false;
        if (!IsEUPlayerForStandIn || PlayerPrefs.GetInt(GDPR_ASKED_KEY, 0) == 1)
        {
            return;
        }
        PlayerPrefs.SetInt(GDPR_ASKED_KEY, 1);
        PlayerPrefs.Save();
        if (OnShowGDPRDialog != null)
        {
            OnShowGDPRDialog();
        }
    }

    public static void UpdateMoreGameData(string id)
    {
        Debug.Log("WJUtils.UpdateMoreGameData " + id);
        sMoreGameId = id;
    }

    public static string GetDeviceUID()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    /// <summary>
    /// "iPhoneX" for a screen as tall as the iPhone X's (over 2.1 times its width, as 1125 x 2436),
    /// else "Default".
    /// </summary>
    public static string GetDeviceType()
    {
        int shortSide = Math.Min(Screen.width, Screen.height);
        return shortSide > 0 && Math.Max(Screen.width, Screen.height) > 2.1f * shortSide ? "iPhoneX" : "Default";
    }

    public static bool IsGetFreeRewardVideoReady(bool showTips, string key)
    {
        return true;
    }

    public static void PlayGetFreeRewardVideo(string key, bool showTips)
    {
        Debug.Log("WJUtils: rewarded video " + key);
        if (OnGetFreeRewardVideoStart != null)
        {
            OnGetFreeRewardVideoStart(key, 1);
        }
        sUnlocked.Add(key);
        try
        {
            if (OnGetFreeRewardVideoClose != null)
            {
                OnGetFreeRewardVideoClose(key, 1);
            }
        }
        finally
        {
            sUnlocked.Remove(key);
        }
    }

    public static bool IsGetFreeUnlocked(string key)
    {
        return sUnlocked.Contains(key);
    }

    public static void ShowInterstitial(ChartboostLocation location)
    {
        Debug.Log("WJUtils: interstitial at " + location);
        if (onInterstitialStart != null)
        {
            onInterstitialStart();
        }
        if (onInterstitialStop != null)
        {
            onInterstitialStop();
        }
    }

    public static void setGDPRAdsConsent(bool consent)
    {
        Debug.Log("WJUtils: personalised ads consent " + consent);
    }

    public static void AddCommonLocalNotifications(string nextDay, string thirdDay, string fourthDay)
    {
        LocalNotifications.Clear();
        LocalNotifications.Add(nextDay);
        LocalNotifications.Add(thirdDay);
        LocalNotifications.Add(fourthDay);
        Debug.Log("WJUtils: notifications set: " + string.Join(" | ", LocalNotifications));
    }

    public static void ClearAllLocalNotifications()
    {
        LocalNotifications.Clear();
        Debug.Log("WJUtils: notifications cleared");
    }

    public static void RegisterNotification()
    {
        Debug.Log("WJUtils: notifications registered");
    }

    public static void GameCenterLogin()
    {
        Debug.Log("WJUtils: Game Center login");
    }

    public static void GameCenterSubmitScore(int score, string board)
    {
        Debug.Log("WJUtils: Game Center score " + score + " to " + board);
    }

    public static void GameCenterShowAchievement()
    {
        Debug.Log("WJUtils: Game Center achievements");
    }
}
