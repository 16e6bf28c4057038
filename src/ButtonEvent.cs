/*
 * Runs a menu panel whose settings button opens and closes the sound, music, vibration and GDPR
 * buttons, and whose other buttons open skins, achievements and the GDPR flow. Start stores the
 * starting local positions of the panel and the four sub-buttons, syncs each toggle icon with its
 * stored setting, and closes the sub-buttons. It then attaches click handlers and fills in any
 * label whose name starts with "@". The sub-buttons are shown by moving them back to their stored
 * positions and hidden by moving them to x = -5000, so Start must run before
 * RefreshButtonSetingVisible(true) can place them.
 */
using UnityEngine;

public class ButtonEvent : MonoBehaviour {
    public UISprite ButtonSet;
    public UISprite ButtonRank;
    public UISprite ButtonSkin;

    public UISprite ButtonChallenge;

    public UISprite ButtonSound;
    public UISprite ButtonMusic;
    public UISprite ButtonVibration;
    public UISprite ButtonGdpr;
    protected Vector3 mSavedLocalPos;
    protected Vector3 mSavedSoundPos;
    protected Vector3 mSavedMusicPos;
    protected Vector3 mSavedVibrationPos;
    protected Vector3 mSavedGdprPos;
    void Start()
    {
        mSavedLocalPos = transform.localPosition;
        mSavedSoundPos = ButtonSound.transform.localPosition;
        mSavedMusicPos = ButtonMusic.transform.localPosition;
        mSavedVibrationPos = ButtonVibration.transform.localPosition;
        mSavedGdprPos = ButtonGdpr.transform.localPosition;

        // The icons are set from the stored flags before any click, so a muted setting from an
        // earlier session already shows the "off" sprite.
        RefreshSoundButtonTexture();
        RefreshVibrationTexture();
        RefreshMusicButtonTexture();

        // The positions are stored above before this call moves the buttons away, so the stored
        // values are the layout positions.
        RefreshButtonSetingVisible(false);
        NGUIEventDelegate eventDelegate = ButtonSet.GetComponent<NGUIEventDelegate>();
        eventDelegate.OnSingleClick += OnButtonClickSeting;
        eventDelegate = ButtonRank.GetComponent<NGUIEventDelegate>();
        eventDelegate.OnSingleClick += OnClickGameCenterButton;
        eventDelegate = ButtonSkin.GetComponent<NGUIEventDelegate>();
        eventDelegate.OnSingleClick += OnClickSkinSelectButton;
        eventDelegate = ButtonSound.GetComponent<NGUIEventDelegate>();
        eventDelegate.OnSingleClick += OnSoundButtonClick;
        eventDelegate = ButtonMusic.GetComponent<NGUIEventDelegate>();
        eventDelegate.OnSingleClick += onMusicButtonClick;
        eventDelegate = ButtonVibration.GetComponent<NGUIEventDelegate>();
        eventDelegate.OnSingleClick += OnVibrationButtonClick;

        eventDelegate = ButtonChallenge.GetComponent<NGUIEventDelegate>();
        eventDelegate.OnSingleClick += onChallengeButtonClick;
        eventDelegate = ButtonGdpr.GetComponent<NGUIEventDelegate>();
        eventDelegate.OnSingleClick += onGdprButtonClick;

        // Labels named with a leading "@" are used as keys into StringsTemplate, and their text is
        // replaced with the looked-up string.
        UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            if (label.name.StartsWith("@"))
            {
                label.text = StringsTemplate.Tem(label.name).text;
            }
        }
    }

    void Update()
    {
    }

    public void ResetGame()
    {
        gameObject.transform.localPosition = mSavedLocalPos;
        RefreshButtonSetingVisible(false);
        // The skin badge is rechecked whenever the panel is reset, because the login-day count it
        // depends on may have changed.
        RefreshSkinTipsVisible();
    }
	
	
	public void RefreshSkinTipsVisible()
	{
		bool hasNewSkin=false;
		// Only the skins Sphere_02 to Sphere_04 are checked; {0:D2} pads the index, so i = 3 gives
		// the key "Sphere_03".
		for (int i = 2; i <= 4; i++)
        {
			SkinTemplate skin=SkinTemplate.Tem(string.Format("Sphere_{0:D2}", i));
			bool isReachUnlockLevel = PUtils.GetLoginDays() >= skin.unlcokValue;
			// A skin counts as new once the login days reach its unlock value and it has not been
			// marked as seen; the first match ends the loop.
			if(isReachUnlockLevel && !PUtils.isNewSkinHavedWatch(skin.key))
			{
				hasNewSkin=true;
				break;
			}
		}
		
		GameObject obj=WJUtils.FindGameObjectByNameInAllChildren(gameObject,"Mark");
		if(hasNewSkin)
		  obj.transform.localPosition=new Vector3(-27.2f,39.3f,0);
		else
		  obj.transform.localPosition=new Vector3(-27.2f,-1000,0);
	}

    public Vector3 getSavedLocalPos()
    {
        return mSavedLocalPos;
    }

    public void OnClickSkinSelectButton(NGUIEventDelegate go)
    {
        Common.PlaySoundEffect("Common:button");
        TopGdprTips.Close();
        // The current score is copied before the scene change so it is still available after the
        // skin scene loads.
        GameManagers.instance.savedTempGameSocre = GameManagers.instance.score;
        UnityEngine.SceneManagement.SceneManager.LoadScene("SkinScene");
    }


    public void OnClickGameCenterButton(NGUIEventDelegate go)
    {
        Common.PlaySoundEffect("Common:button");
        WJUtils.GameCenterShowAchievement();
    }

    public void OnButtonClickSeting(NGUIEventDelegate go)
    {
        Common.PlaySoundEffect("Common:button");
        // Vector3.Equals compares exactly: if Sound sits at its stored position the buttons are
        // open and get closed, and in any other position they get opened.
        RefreshButtonSetingVisible(!ButtonSound.transform.localPosition.Equals(mSavedSoundPos));
    }

    public void RefreshButtonSetingVisible(bool b)
    {
        if (b)
        {
            ButtonSound.transform.localPosition = mSavedSoundPos;
            ButtonMusic.transform.localPosition = mSavedMusicPos;
            ButtonVibration.transform.localPosition = mSavedVibrationPos;
            // The GDPR button returns to its place only when Gdpr.IsEu() is true, but the hide
            // branch moves all four buttons.
            if (Gdpr.IsEu())
            {
                ButtonGdpr.transform.localPosition = mSavedGdprPos;
            }
        }
        else
        {
            ButtonSound.transform.localPosition = new Vector3(-5000, 0, 0);
            ButtonMusic.transform.localPosition = new Vector3(-5000, 0, 0);
            ButtonVibration.transform.localPosition = new Vector3(-5000, 0, 0);
            ButtonGdpr.transform.localPosition = new Vector3(-5000, 0, 0);
        }
    }



    public void onMusicButtonClick(NGUIEventDelegate go)
    {
        Common.PlaySoundEffect("Common:button");
        WJSound2D.MuteBackground = !WJSound2D.MuteBackground;
        RefreshMusicButtonTexture();
    }

    protected void RefreshMusicButtonTexture()
    {
        UISprite sprite = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "Music").GetComponent<UISprite>();
        sprite.spriteName = WJSound2D.MuteBackground ? "icon_music_off" : "icon_music_on";
    }

    public void OnSoundButtonClick(NGUIEventDelegate go)
    {
        Common.PlaySoundEffect("Common:button"); 
        WJSound2D.MuteSoundEffect = !WJSound2D.MuteSoundEffect;
        RefreshSoundButtonTexture();
    }

    protected void RefreshSoundButtonTexture()
    {
        UISprite sprite = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "Sound").GetComponent<UISprite>();
        sprite.spriteName = WJSound2D.MuteSoundEffect ? "icon_sound_off" : "icon_sound_on";
    }

    public void OnVibrationButtonClick(NGUIEventDelegate go)
    {
        Common.PlaySoundEffect("Common:button"); 
        PUtils.Vibration = !PUtils.Vibration;
        RefreshVibrationTexture();
    }

    public void onGdprButtonClick(NGUIEventDelegate go)
    {
        Common.PlaySoundEffect("Common:button"); 
        TopGdprTips.isshow = false;
        GameStartState.sFirstStartGame = true;
        // The flag changes above come before ChangeToThis, so they are set before the GDPR flow
        // starts.
        Gdpr.ChangeToThis(3, ApplicationScene.GotoNextScene, ApplicationScene.GDPR_MT);
    }

    public void onChallengeButtonClick(NGUIEventDelegate go)
    {
        // This handler only plays the click sound.
        Common.PlaySoundEffect("Common:button"); 
    }
    protected void RefreshVibrationTexture()
    {
        UISprite sprite = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "Vibration").GetComponent<UISprite>();
        // The vibration icon reads its flag the other way round from sound and music: true means
        // "on", while their flags mean muted.
        sprite.spriteName = PUtils.Vibration ? "icon_vibration_on" : "icon_vibration_off";
    }
}
