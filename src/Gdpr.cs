/*
 * Runs a consent flow in a separate "GDPR" scene. Static entry points store the start page, a
 * continue callback and an event callback in static fields, then load the scene. On Start, the
 * scene fills its texts and shows that page, and page buttons move between four panels. Choices
 * from two switches are saved to PlayerPrefs, reported through the event callback and applied to
 * tracking and ad consent. OnDestroy clears the static state, so each entry must set it again
 * before loading.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
public class Gdpr : MonoBehaviour
{
    /// <summary>
    /// Selects the panel Show opens: 1 to 4, where 3 also loads the switches; any other value shows
    /// only the background.
    /// </summary>
    public static int pageNum = 1;
    static Action StartGame = null;
    static Action<int,string> GDPR_MT=null;

    public GameObject bg=null;
    public GameObject firstPage = null;
    public GameObject secondPage = null;
    public GameObject thirdPage = null;
    public SwitchButton switchbutton1 = null;
    public SwitchButton switchbutton2 = null;
    public GameObject fourthPage = null;
    public RectTransform firsttitle = null;
    public RectTransform secondtitle = null;
    public RectTransform thirdtitle =null;
    public GameObject LineText = null;

    /// <summary>
    /// Set to 1 only by ShowOnAppLaunch; IsEu reads it.
    /// </summary>
    const string IsEUName = "IsEUName";
    /// <summary>
    /// These keys store 0 when the matching switch is on and 1 when it is off.
    /// </summary>
    public const string ANALYTICS = "ANALYTICS";
    public const string ADVERTISING = "ADVERTISING";

    void Start()
    {
        TopGdprTips.Close();
        Show();
    }

    public static void ChangeToThis(int index,Action _StartGame,Action<int,string> _GDPR_MT) {
        // Returns early while the scene is open, so the stored callbacks of the running flow are
        // kept.
        if (SceneManager.GetActiveScene().name.Equals("GDPR")) {
            return;
        }
        pageNum = index;
        StartGame = _StartGame;
        GDPR_MT = _GDPR_MT;
        SceneManager.LoadScene("GDPR");
    }

    public static void ShowOnAppLaunch(Action _StartGame, Action<int, string> _GDPR_MT)
    {
        if (SceneManager.GetActiveScene().name.Equals("GDPR"))
        {
            return;
        }
        PlayerPrefs.SetInt(IsEUName, 1);
        PlayerPrefs.Save();
        pageNum = 1;
        StartGame = _StartGame;
        GDPR_MT = _GDPR_MT;
        TopGdprTips.FirstInit = false;//防止GDPR页面会出下载免广告
        SceneManager.LoadScene("GDPR");
    }

    /// <summary>
    /// Any Text, inactive ones included, whose name starts with "@" gets the template text for that
    /// name.
    /// </summary>
    private void Show() { 
        WJUtils.HideAds();
        Text[] texts = this.gameObject.GetComponentsInChildren<Text>(true);
        foreach (Text text in texts) {
            if (text.name.StartsWith("@")) {
                text.text= GDPRTemplate.Tem(text.name).text;
            }
        }
        CText.Find(LineText, true);

        bg.SetActive(true);
        switch (pageNum) {
            case 1: firstPage.SetActive(true); break;
            case 2: secondPage.SetActive(true); break;
            case 3: OpenThridPage(); break;
            case 4: fourthPage.SetActive(true); break;
        }
    }

    public static bool IsEu() {
        return PlayerPrefs.GetInt(IsEUName, 0) == 1;
    }

    void JustStartGame() {
        if (StartGame != null) {
            StartGame();
        }
    }

    /// <summary>
    /// If the stored analytics value is 0, the event is sent before saving, whatever the switches
    /// say. Otherwise the choice is saved first and the event is sent only when the analytics
    /// switch is on.
    /// </summary>
    void SaveChoose(bool postGDPRCallback, bool isAllopen) {
        if (PlayerPrefs.GetInt(ANALYTICS) == 0)
        {
            DoMT();
            SaveSetting(postGDPRCallback, isAllopen);
        }
        else {
            SaveSetting(postGDPRCallback,isAllopen);
            if (switchbutton1.Ison)
            {
                DoMT();
            }
        }
    }

    /// <summary>
    /// Analytics counts 1 and advertising counts 2, so both on gives 3, advertising only gives 2,
    /// analytics only gives 1 and neither gives 0.
    /// </summary>
    void DoMT() {
        if (switchbutton1.Ison && switchbutton2.Ison)
        {
            if (GDPR_MT != null) {
                GDPR_MT(3, "GDPR Accept ALL");
            }
        }
        else if (!switchbutton1.Ison && switchbutton2.Ison)
        {
            if (GDPR_MT != null)
            {
                GDPR_MT(2, "GDPR Accept Advertising");
            }
        }
        else if (switchbutton1.Ison && !switchbutton2.Ison)
        {
            if (GDPR_MT != null)
            {
                GDPR_MT(1, "GDPR Accept Analytics");
            }
        }
        else {
            if (GDPR_MT != null)
            {
                GDPR_MT(0, "GDPR Not Accept");
            }
        }
    }

    void SaveSetting(bool postCallback,bool isAllopen) {
        // isAllopen turns both switches on before storing, so accept-all saves 0 for both keys.
        if (isAllopen) {
            switchbutton1.SetIson(true);
            switchbutton2.SetIson(true);
        }
        PlayerPrefs.SetInt(ANALYTICS, switchbutton1.Ison ? 0 : 1);
        PlayerPrefs.SetInt(ADVERTISING, switchbutton2.Ison ? 0 : 1);
        PlayerPrefs.Save();
        if (postCallback) {
            PostGDPRCallback();
        }
        
    }

    /// <summary>
    /// Reads the saved prefs, so it must run after SaveSetting.
    /// </summary>
    void PostGDPRCallback() {
        if (!GetChoose(ANALYTICS)) {
            AppsFlyerEventHelper.stopTracking();
        }
        //移动归因追踪功能
        WJUtils.setGDPRAdsConsent(GetChoose(ADVERTISING));
    }

    public static bool GetChoose(string name) {
        // A key that was never saved reads as 0, which counts as granted.
        return PlayerPrefs.GetInt(name)==0;
    }

    public static string GetEmailDeviceUID() {
        // EU users who refused analytics get SystemInfo.deviceUniqueIdentifier instead of the
        // WJUtils id.
        if (IsEu())
        {
            if (GetChoose(ANALYTICS))
            {
                return WJUtils.GetDeviceUID();
            }
            else {
                return SystemInfo.deviceUniqueIdentifier;
            }
        }
        else {
            return WJUtils.GetDeviceUID();
        }
    }

    public static bool MTIsOpen() { 
        return GetChoose(ANALYTICS);
    }

    public static bool ChartBoostHasCD() {
        // True only when both analytics and advertising are granted.
        return GetChoose(ANALYTICS) && Gdpr.GetChoose(Gdpr.ADVERTISING);
    }
    
    public void FirstPageAccept()
    {
        SaveChoose(true,true);
        JustStartGame();
    }

    public void FirstPageNext()
    {
        firstPage.SetActive(false);
        secondPage.SetActive(true);
    }

    public void SecondPageAccept()
    {
        SaveChoose(true, true);
        JustStartGame();
    }

    public void SecondPageNext()
    {
        secondPage.SetActive(false);
        OpenThridPage();
    }

    void OpenThridPage() {
        thirdPage.SetActive(true);
        // The switches start from the saved prefs, so a page revisit shows the last saved choice.
        switchbutton1.SetIson(GetChoose(ANALYTICS));
        switchbutton2.SetIson(GetChoose(ADVERTISING));
    }

    public void ThirdPageAccept()
    {
        // If either switch is off, the choice is saved without being applied and the fourth page
        // opens. If both are on, it is saved, applied, and the game continues.
        if (!switchbutton1.Ison || !switchbutton2.Ison)
        {
            SaveChoose(false, false);
            thirdPage.SetActive(false);
            fourthPage.SetActive(true);
        }
        else
        {
            SaveChoose(true, false);
            JustStartGame();
        }
    }

    public void ThirdPageNext()
    {
        // Saves without applying and goes back to the second page.
        SaveChoose(false, false);
        secondPage.SetActive(true);
        thirdPage.SetActive(false);
    }

    public void FourthPageAccept()
    {
        // Returns to the third page, with the switches reloaded from the choice just saved.
        OpenThridPage();
        fourthPage.SetActive(false);
    }

    public void FourthPageNext()
    {
        // Applies the already saved choice, then continues.
        PostGDPRCallback();
        JustStartGame();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Sends code 4 only when the app pauses, not when it resumes.
        if (pauseStatus) {
            if (GDPR_MT != null) {
                GDPR_MT(4,"GDPR Close Game");
            }
        }
    }

    void OnDestroy()
    {
        // Clears the static state so a later flow cannot call an old scene's callbacks.
        StartGame = null;
        GDPR_MT = null;
        pageNum = 1;
    }
}
