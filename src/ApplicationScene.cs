/*
 * Startup scene component that runs one-time setup on awake, immediately loads either the guide
 * scene or the first level (choosing the iPad variants when Common.IsIpad is true), and stops
 * attribution tracking when Gdpr.MTIsOpen is false. It also registers a handler that shows the
 * consent dialog on request. While the object lives, it reacts to focus changes by refreshing
 * login state and notifications, and it may show an ad or pause the game.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using TORVILOR;

/// <summary>
/// 一个场景运行之前的场景用于（程序启动时做一些初始化处理 主要用于处理多个场景做一些相通处理）
/// </summary>
public class ApplicationScene : WJApplication
{

    protected override void SuperOnAwake()
    {
        base.SuperOnAwake();
        // Initialize runs before GotoNextScene, so the SDKs, login and language setting are ready
        // before the first scene is requested.
        Initialize();
        GotoNextScene();

        if (!Gdpr.MTIsOpen())
        {
            AppsFlyerEventHelper.stopTracking();
        }

        WJUtils.OnShowGDPRDialog += onShowGDPRDialog;
    }

    protected void onShowGDPRDialog()//调用弹窗 因为当前Awake是先于物体订阅WJUtils.OnShowGDPRDialog事件
    {
        // GotoNextScene is passed as the continuation after the dialog, and GDPR_MT is passed to
        // report the user's choice.
        Gdpr.ShowOnAppLaunch(GotoNextScene, GDPR_MT);//显示弹窗

    }

    public static void GDPR_MT(int type, string appFandFaceb) 
    {
       
         //MTSDK 上报类型及结果
         MTHelper.Track("gdpr", type);

         MTHelper.TrackAppsflyerAndFacebook(appFandFaceb);

    }

    /// <summary>
    /// 进入下一个场景
    /// </summary>
    public static void GotoNextScene()
    {
        // A missing or zero gameLevel sends the player to the guide scene; any other stored value
        // goes to P001.
        if (PlayerPrefs.GetInt("gameLevel", 0) == 0)
        {
            SceneManager.LoadScene(Common.IsIpad() ? "GuideScene_Ipad" : "GuideScene");
        }
        else
        {
            SceneManager.LoadScene(Common.IsIpad() ? "P001_Ipad" : "P001");
        }
    }

    private bool mIsPlayed = false;
    private DateTime mEnterBackgroundTime = DateTime.Now;
    private int mEnterTimes = 0;
    private void OnApplicationFocus(bool isFocus)
    {
        if (isFocus)
        {
            PUtils.SetLogin();
            // The clock restarts only on a background transition after an ad has shown. For
            // example, with launch at 0, background at 2 min and return at 7 min, the ad shows;
            // after background at 8 min and return at 10 min, only 2 min have passed, so no ad
            // shows.
            if ((DateTime.Now - mEnterBackgroundTime).TotalSeconds > 60 * 5)  //60*5
            {
                mIsPlayed = true;
                Common.ShowChartBoostTime(true, true, WJUtils.ChartboostLocation.HomeScreen, 4);
            }
            WJUtils.ClearAllLocalNotifications();
            Debug.Log(string.Format("ApplicationScene--------进入前台 {0}", DateTime.Now));
            SkinDialog.ShowDialog();
        }
        else
        {
            if (mIsPlayed)
            {
                mIsPlayed = false;
                mEnterTimes = 0;
                mEnterBackgroundTime = DateTime.Now;
            }
            // notification
            WJUtils.AddCommonLocalNotifications(MessageTemplate.Tem("notify:nextday").Text,
                                        MessageTemplate.Tem("notify:thirdday").Text, MessageTemplate.Tem("notify:fourthday").Text);
            Debug.Log(string.Format("ApplicationScene--------进入后台 {0}", DateTime.Now));
            // The pause runs only when a game manager exists and is not already paused.
            if (GameManagers.instance != null && !GameManagers.instance.PauseMove)
            {
                GameManagers.instance.ApplicationEnterBackground();
            }
        }
    }

    /// <summary>
    /// 项目所有数据初始化 如设置 数据 等
    /// </summary>
    private void Initialize()
    {
        WJUtils.Start("com.example.bounceup.mg", "YOUR_APP_KEY");
        WJUtils.UpdateMoreGameData("YOUR_MORE_GAME_ID");
        IScriptableObjectReader<SettingReader, SettingAsset>.ScriptableObject.Language = SystemLanguage.English;
        Social.localUser.Authenticate(success =>
        {
            Debug.Log("*** Authenticate: success = " + success);
        });
        MTHelper.Init("YOUR_MT_APP_ID", "YOUR_MT_APP_KEY");
        PUtils.SetLogin();
        PUtils.InitABType();
    }



}
