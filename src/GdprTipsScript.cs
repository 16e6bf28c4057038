using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 隐私提示条: the bar "gdpr_tips" shown to an EU player who refused some consent. A tap on it
/// opens the consent settings (page 3). It lives across scene loads once made; hidden, it is
/// moved off screen so that GameObject.Find still sees it. Also known as TopGdprTips.
/// </summary>
public class GdprTipsScript : MonoBehaviour
{
    /// <summary>
    /// Whether the bar is on screen.
    /// </summary>
    public static bool isshow = false;

    /// <summary>
    /// Whether the bar's GDPR button may show (GDPRButton reads it every frame): on between
    /// rounds, off while a round is played.
    /// </summary>
    public static bool ButtonShow = false;

    /// <summary>
    /// Whether Create shows the bar at once. The consent pages clear it; Create then makes the bar
    /// hidden and a round start shows it. After the first launch's tutorial GdprShowTips skips
    /// Create once, so in that session no bar exists until the next load of P001.
    /// </summary>
    public static bool FirstInit = true;

    private static Action sStartGame = null;
    private static Action<int, string> sGdprMt = null;

    private Vector3 mShownPosition;

    /// <summary>
    /// Makes the bar if there is none and, when FirstInit allows, shows it to an EU player who
    /// refused some consent. The callbacks are those the consent pages get when the bar is tapped.
    /// </summary>
    public static void Create(Action startGame, Action<int, string> gdprMt)
    {
        sStartGame = startGame;
        sGdprMt = gdprMt;
        GameObject tips = GameObject.Find("gdpr_tips");
        if (!tips)
        {
            tips = (GameObject)Instantiate(Resources.Load<GameObject>("UI/Prefab/Gdpr/gdpr_tips"));
            tips.name = "gdpr_tips";
            DontDestroyOnLoad(tips);
        }
        GdprTipsScript script = tips.GetComponent<GdprTipsScript>();
        if (!script)
        {
            script = tips.AddComponent<GdprTipsScript>();
        }
        if (FirstInit && !isshow && IsRefused())
        {
            script.ShowGdprTips();
        }
        else if (!isshow)
        {
            script.HideGdprTips();
        }
    }

    /// <summary>
    /// Hides the bar, if there is one.
    /// </summary>
    public static void Close()
    {
        GameObject tips = GameObject.Find("gdpr_tips");
        if (tips && tips.GetComponent<GdprTipsScript>())
        {
            tips.GetComponent<GdprTipsScript>().HideGdprTips();
        }
        isshow = false;
    }

    private static bool IsRefused()
    {
        return Gdpr.IsEu() && (!Gdpr.GetChoose(Gdpr.ANALYTICS) || !Gdpr.GetChoose(Gdpr.ADVERTISING));
    }

    void Awake()
    {
        mShownPosition = transform.localPosition;
    }

    void Start()
    {
        Button button = GetComponent<Button>();
        if (button)
        {
            button.onClick.AddListener(OnClickTips);
        }
    }

    public void ShowGdprTips()
    {
        transform.localPosition = mShownPosition;
        isshow = true;
    }

    public void HideGdprTips()
    {
        transform.localPosition = new Vector3(-9000, 0, 0);
        isshow = false;
    }

    void OnClickTips()
    {
        HideGdprTips();
        Gdpr.ChangeToThis(3, sStartGame, sGdprMt);
    }
}
