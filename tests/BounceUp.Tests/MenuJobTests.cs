using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Launcher;

// Jobs G2, G3, G13, G15, G16 played through the example's scenes (consent pages, settings row, skin scene,
// tutorial) with a player's input.
public class MenuJobTests
{
    // What an EU player who refused analytics before has saved.
    static readonly (string, int)[] Refused = { ("IsEUName", 1), (Gdpr.ANALYTICS, 1) };

    static string Screen() => Player.Describe();

    static void Click(string name) => Assert.Null(Player.Run("click " + name));

    [Fact]
    public void G2_FirstLaunchInTheEuAsksForConsentThenGoesOn()
    {
        Launch(0, eu: true);
        Assert.Contains("scene: GDPR", Screen());
        Assert.Contains("@2001: We care about your privacy", Screen());
        Click("FirstPageAccept");
        Assert.Equal(1, PlayerPrefs.GetInt("IsEUName"));
        Assert.True(PlayerPrefs.HasKey(Gdpr.ANALYTICS) && PlayerPrefs.HasKey(Gdpr.ADVERTISING));
        Assert.True(Gdpr.GetChoose(Gdpr.ANALYTICS) && Gdpr.GetChoose(Gdpr.ADVERTISING));
        Assert.Contains("gdpr: 3", MTHelper.Sent);
        Assert.Contains("scene: GuideScene", Screen());
    }

    [Fact]
    public void G3_RefusingAnalyticsIsSavedStopsTrackingAndShowsTheTipsBar()
    {
        Launch(1, eu: true);
        Click("FirstPageNext");
        Click("SecondPageNext");
        Assert.Contains("@2008: Privacy settings", Screen());
        Click("Switch_Analytics");
        Click("ThirdPageAccept");
        Assert.Contains("@2014: Are you sure?", Screen());
        Click("FourthPageNext");
        Assert.Equal(1, PlayerPrefs.GetInt(Gdpr.ANALYTICS));
        Assert.Equal(0, PlayerPrefs.GetInt(Gdpr.ADVERTISING));
        Assert.True(AppsFlyerEventHelper.IsTrackingStopped);
        Assert.Contains("scene: P001", Screen());
        Assert.Contains("TipsText: Privacy settings", Screen());

        Click("gdpr_tips");
        Assert.Contains("scene: GDPR", Screen());
        Assert.Contains("@2008: Privacy settings", Screen());
        Assert.False(GameObject.Find("Switch_Analytics").GetComponent<SwitchButton>().Ison);
    }

    [Fact]
    public void G3_GdprButtonShowsInTheSkinSceneForARefusingPlayerAndOpensPageFour()
    {
        Launch(1, false, Refused);
        Assert.False(GameObject.Find("GDPRButton").GetComponent<Image>().enabled);
        Click("Skin");
        Assert.Contains("scene: SkinScene", Screen());
        Assert.True(GameObject.Find("GDPRButton").GetComponent<Image>().enabled);
        Click("GDPRButton");
        Assert.Contains("@2014: Are you sure?", Screen());
    }

    [Fact]
    public void G13_SettingsRowTogglesSoundMusicVibrationAndOpensConsentPageThree()
    {
        Launch(1, false, Refused);
        Click("Set");
        Click("Sound");
        Click("Music");
        Click("Vibration");
        Assert.Equal("icon_sound_off", GameObject.Find("Sound").GetComponent<UISprite>().spriteName);
        Assert.Equal("icon_music_off", GameObject.Find("Music").GetComponent<UISprite>().spriteName);
        Assert.Equal("icon_vibration_on", GameObject.Find("Vibration").GetComponent<UISprite>().spriteName);
        Assert.True(WJSound2D.MuteSoundEffect && WJSound2D.MuteBackground);
        Assert.Equal(1, PlayerPrefs.GetInt("isVibration"));
        Click("Gdpr");
        Assert.Contains("@2008: Privacy settings", Screen());
    }

    [Fact]
    public void G15_SkinSceneShowsLockedSkinsAndSelectsAnUnlockedOne()
    {
        Launch(1, false, ("loginDays", 2));
        Click("Skin");
        Assert.Contains("scene: SkinScene", Screen());
        Assert.Contains("@1017: Use it", Screen());
        foreach (int dx in new[] { -100, -100 })
        {
            Player.Run("drag TouchEvent " + dx + " 0");
            StandIn.Frames(1f);
        }
        Assert.Contains("UnlockLabel: Log in 4 days to unlock\n3/4", Screen());
        Assert.DoesNotContain("@1017", Screen());
        Player.Run("drag TouchEvent 100 0");
        StandIn.Frames(1f);
        Click("SelectButton");
        Assert.Equal(2, PlayerPrefs.GetInt("SphereSkin"));
        Assert.Contains("scene: P001", Screen());
    }

    [Fact]
    public void G16_TutorialStepsLeadToLevelOneTheGuideDialogAndP001()
    {
        Launch(0);
        Assert.Contains("scene: GuideScene", Screen());
        Assert.Contains("@1020: Tap to drop the ball onto the disc", Screen());
        foreach (string tip in new[] { "@1021: Hit the middle", "@1022: Hit the middle again", "@1023: Bouncing" })
        {
            Player.Run("tap");
            StandIn.Frames(1.5f);
            Assert.Contains(tip, Screen());
        }
        Player.Run("tap");
        StandIn.Frames(2f);
        Assert.Equal(1, PlayerPrefs.GetInt("gameLevel"));
        Assert.NotNull(Object.FindObjectOfType<GuidDialog>());
        StandIn.Frames(2f);
        Assert.Contains("scene: P001", Screen());
    }
}
