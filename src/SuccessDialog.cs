/*
 * Level-cleared popup. SuperStart fills the label with the current level, reports the level end
 * and advances the level. After 1.5 seconds it switches to GameStartState, with
 * setSavedScore(true) called on that state, and hides itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SuccessDialog : PopupBoxBase
{
    static public void ShowDialog()
    {
        GameObject go = Common.InstantiateDump("UI/Prefab/Dialog/SuccessDialog", GameObject.Find("UI Root"), true);
        if (Common.IsIpad())
        {
            go.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        }
        go.GetComponent<SuccessDialog>().Show(null, PopupBoxBase.PopupMode.ScaleOutbackWithAlpha);
    }

    protected override void SuperAwake()
    {
        base.SuperAwake();      
    }

    protected override void SuperStart()
    {
        base.SuperStart();

        UILabel successLabel = WJUtils.FindGameObjectByName(mContent, "@1019").GetComponent<UILabel>();
        // The label is formatted before OnMTData calls GotoNextLevel, so it shows the level just
        // cleared.
        successLabel.text = string.Format(StringsTemplate.Tem("@1019").text, GameManagers.instance.GetGameLevel());

        OnMTData();

        Invoke("GotoNextLevel", 1.5f);
    }

    protected void OnMTData()
    {
        GameManagers gameMgr = GameManagers.instance;           
        // A positive pre-revive cost time means the run was revived, so the record carries the
        // pre-revive best score and score.
        bool isRevive = gameMgr.GetRevivePreCostTime() > 0.0f;
        GameLevel gameLevel = GameObject.Find("GameLevel").GetComponent<GameLevel>();
        int percet = (int)gameLevel.GetProgressBarPercet();
        if (isRevive)
        {
            // The leading 1 marks success where FailedDialog sends 0, and progress is reported as
            // the target height with a fixed 100 percent.
            MTHelper.Track("levelEnd", new object[] { 1, gameMgr.GetBestScore(),gameMgr.GetRevivePreBestScore()+";" + gameMgr.GetRevivePreScore(),
                gameMgr.score+";" + gameMgr.GetScoreOnce(),
                gameMgr.getMaxComboxNumber(),
                gameLevel.mTargetHeight+";"+100,
            gameMgr.GetRevivePreCostTime()
            +";"+(Time.realtimeSinceStartup - gameMgr.GetGameStartTime() + gameMgr.GetRevivePreCostTime() + gameMgr.GetSavedGameTime())});
        }
        else
        {
            // The time slot repeats the same elapsed value twice, for example "65;65" for 100 s
            // now, a start at 40 and 5 s saved.
            MTHelper.Track("levelEnd", new object[] { 1, gameMgr.GetBestScore(), gameMgr.score+";" + gameMgr.GetScoreOnce(),
                    gameMgr.score+";" + gameMgr.GetScoreOnce(),
                    gameMgr.getMaxComboxNumber(),
                    gameLevel.mTargetHeight+";"+100,
                    (Time.realtimeSinceStartup - gameMgr.GetGameStartTime() + gameMgr.GetSavedGameTime())
                +";"+(Time.realtimeSinceStartup - gameMgr.GetGameStartTime() + gameMgr.GetSavedGameTime())}
                );
        }

        GameManagers.instance.GotoNextLevel();

        // Milestones are matched against the level read after GotoNextLevel, and only the five
        // listed values send an event.
        int level = GameManagers.instance.GetGameLevel();
        if (level == 5)
            MTHelper.TrackAppsflyerAndFacebook("level 5 reached");
        else if (level == 10)
            MTHelper.TrackAppsflyerAndFacebook("level 10 reached");
        else if (level == 30)
            MTHelper.TrackAppsflyerAndFacebook("level 30 reached");
        else if (level == 60)
            MTHelper.TrackAppsflyerAndFacebook("level 60 reached");
        else if (level == 100)
            MTHelper.TrackAppsflyerAndFacebook("level 100 reached");

    }

    protected void GotoNextLevel()
    {
        GameStartState gameObj = PUtils.setGameState<GameStartState>();
        // Acts on the start-state instance that setGameState returns, before this popup hides.
        gameObj.setSavedScore(true);
        Hide(null, true);
    }
}
