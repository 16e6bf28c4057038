using UnityEngine;

// A new app process for the game's jobs: its process-wide statics as at start, launched through the example's launch
// scene; eu: the device counts as in the EU.
public static class Launcher
{
    // On a fresh engine whose saved data says the player reached gameLevel (and holds the saved values).
    public static void Launch(int gameLevel, bool eu = false, params (string key, int value)[] saved)
    {
        Engine.Fresh();
        PlayerPrefs.SetInt("gameLevel", gameLevel);
        foreach ((string key, int value) in saved) PlayerPrefs.SetInt(key, value);
        Start(eu);
    }

    // Again on the data the last run saved.
    public static void Relaunch(bool eu = false)
    {
        PlayerPrefs.Save();
        StandIn.Reset(Application.persistentDataPath);
        Registry.RegisterAll();
        Start(eu);
    }

    static void Start(bool eu)
    {
        WJUtils.ResetForStandIn();
        MTHelper.Sent.Clear();
        WJUtils.IsEUPlayerForStandIn = eu;
        TopGdprTips.isshow = TopGdprTips.ButtonShow = false;
        TopGdprTips.FirstInit = GameStartState.sFirstStartGame = true;
        PUtils.sGuidScene = false;
        Common.s_preShowChartBoost = -Common.ChartBoostCoolDown;
        Registry.Start();
        StandIn.Frames(0.2f);
    }
}
