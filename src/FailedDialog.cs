/*
 * Runs the level-failed popup, which offers either a revive through a rewarded video under a
 * five-second countdown or only a restart. SuperAwake wires the ResetEvent click to onResetGame.
 * SuperStart decides whether a revive is possible, fills in the progress percent, and then either
 * starts the countdown or reports the level end at once. Update restarts the round when the
 * countdown runs out. The revive button hands control to the video, whose close handler in
 * AdsManager picks the next state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FailedDialog : PopupBoxBase
{
    private float mCurrentTime;
    private float mCountDown = 5f;
    private UISprite mTimeSprite = null;
    private bool mRefreshGame = false;
    /// <summary>
    /// Starts true and is only ever cleared; it gates the countdown, the revive controls and the
    /// point at which the level end is reported.
    /// </summary>
    private bool mIsCanRevive = true;

    static public void ShowDialog()
    {
        GameObject go = Common.InstantiateDump("UI/Prefab/Dialog/FailedDialog", GameObject.Find("UI Root"), true);
        if (Common.IsIpad())
        {
            go.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        }
        go.GetComponent<FailedDialog>().Show(null, PopupBoxBase.PopupMode.ScaleOutbackWithAlpha);
    }
    protected override void SuperAwake()
    {
        base.SuperAwake();
        GameObject resetGameButton = WJUtils.FindGameObjectByName(mContent, "ResetEvent");
        NGUIEventDelegate nguiDelegate = resetGameButton.GetComponent<NGUIEventDelegate>();
        nguiDelegate.OnSingleClick += onResetGame;
    }

    protected void IsCanRevive()
    {
        //广告未准备好时，不能复活
        if (!GameManagers.instance.IsCanRevive() || !WJUtils.IsGetFreeRewardVideoReady(false, ""))
        {
            mIsCanRevive = false;
        }

        //不能复活，则隐藏相关按钮
        if (!mIsCanRevive)
        {
            WJUtils.FindGameObjectByName(mContent, "Button").SetActive(false);
            WJUtils.FindGameObjectByName(mContent, "@1012").SetActive(false);
            WJUtils.FindGameObjectByName(mContent, "Time").SetActive(false);                       
            TopGdprTips.ButtonShow = true;
        }
    }

    protected override void SuperStart()
    {
        base.SuperStart();

        IsCanRevive();

        UILabel failedLabel = WJUtils.FindGameObjectByName(mContent, "@1010").GetComponent<UILabel>();
        GameLevel gameLevel = GameObject.Find("GameLevel").GetComponent<GameLevel>();
        int percet = (int)gameLevel.GetProgressBarPercet();
        failedLabel.text = string.Format(failedLabel.text, percet);

        if (mIsCanRevive)
        {
            mCurrentTime = mCountDown;
            mTimeSprite = WJUtils.FindGameObjectByName(mContent, "Time").GetComponent<UISprite>();
        }
        // With no revive on offer, the run ends here and is reported at once; otherwise reporting
        // waits for onResetGame, so this dialog does not report a run that the player revives.
        if (!mIsCanRevive)
        {
            OnMtData();
        }            
    }
    public void onResetGame(NGUIEventDelegate go)
    {
        // Guards against running twice, since Update keeps calling this every frame once the
        // countdown reaches zero.
        if (!mRefreshGame)
        {
            if (mIsCanRevive)
            {
                OnMtData();
            }               
            mRefreshGame = true;
            PUtils.setGameState<GameStartState>();
            Hide(null, true);
            Common.ShowChartBoostTime(true, true, WJUtils.ChartboostLocation.LevelComplete, 2);
        }
    }
    void OnMtData()
    {
        GameManagers gameMgr = GameManagers.instance;
        bool isRevive = gameMgr.GetRevivePreCostTime() > 0.0f;

        GameLevel gameLevel = GameObject.Find("GameLevel").GetComponent<GameLevel>();
        int percet = (int)gameLevel.GetProgressBarPercet();

        // Revived runs carry the pre-revive scores. Time slot example: 100 s since startup, a
        // start at 40, 5 s saved and 30 s before the revive give "30;95"; an unrevived run gives
        // 65 for both halves.
        if (isRevive)
        {
            MTHelper.Track("levelEnd", new object[] { 0, gameMgr.GetBestScore(), gameMgr.GetRevivePreBestScore()+";" + gameMgr.GetRevivePreScore(),
                gameMgr.score+";" + gameMgr.GetScoreOnce(),
                gameMgr.getMaxComboxNumber(),
                gameLevel.GetDeadHeight()+";"+percet,
            gameMgr.GetRevivePreCostTime()+";"+(Time.realtimeSinceStartup - gameMgr.GetGameStartTime() + gameMgr.GetRevivePreCostTime() + gameMgr.GetSavedGameTime())});
        }
        else
        {
            MTHelper.Track("levelEnd", new object[] { 0, gameMgr.GetBestScore(),gameMgr.score+";" + gameMgr.GetScoreOnce(),
                gameMgr.score+";" + gameMgr.GetScoreOnce(),
                gameMgr.getMaxComboxNumber(),
                gameLevel.GetDeadHeight()+";"+percet,
                (Time.realtimeSinceStartup - gameMgr.GetGameStartTime() + gameMgr.GetSavedGameTime())
                +";"+(Time.realtimeSinceStartup - gameMgr.GetGameStartTime() + gameMgr.GetSavedGameTime())}
                );

        }
    }
   
    void Update()
    {
        if (mIsCanRevive)
        {
            mCurrentTime -= Time.deltaTime;
            // Two seconds into the five-second countdown, 3/5 of the time is left, so the fill is
            // 0.6.
            mTimeSprite.fillAmount = mCurrentTime / mCountDown;
            if (mCurrentTime <= 0.0f)
            {
                onResetGame(null);
            }
        }
    }
    /// <summary>
    /// --------------------按钮事件-----------------------
    /// </summary>
    public void OnClickReviveButton()
    {
        if (mIsCanRevive)//广告未初始化或者已经播放完，则不能复活
        {
            Common.PlaySoundEffect("Common:button");
            Hide(null, true);

            // Movement is paused before the video plays, so the run stays frozen while it runs.
            GameManagers.instance.PauseMove = true;            
            
            AdsManager.PlayVideoTime++;
            // Later level-end records add this time back and test whether it is above zero to
            // detect a revive.
            GameManagers.instance.SetRevivePreCostTime();

            WJUtils.PlayGetFreeRewardVideo("ReviveGame" + AdsManager.PlayVideoTime, true);
        }           
    }

   
}
