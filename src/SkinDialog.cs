/*
 * Announces a newly unlocked sphere skin. ShowDialog asks IsNewUnLockedSkin for the first skin
 * that the login-day count has reached and whose dialog has not yet been shown. Only then does it
 * build the popup and fill it through InitUnlockSkin. Selecting the skin applies it and marks it
 * watched, and every hide path refreshes the sphere and background through the current StateBase.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class SkinDialog : PopupBoxBase
{

    protected int mSkinIndex = 1;

    static public void ShowDialog()
    {
        int skinIndex = IsNewUnLockedSkin();
        if (skinIndex != -1)
        {
            GameObject go = Common.InstantiateDump("UI/Prefab/Dialog/NewSkinUnlock", GameObject.Find("UI Root"), true);
            go.GetComponent<SkinDialog>().InitUnlockSkin(skinIndex);
            go.GetComponent<SkinDialog>().Show(null, PopupBoxBase.PopupMode.ScaleOutbackWithAlpha);
        }
    }

    protected override void SuperAwake()
    {
        base.SuperAwake();
        GameObject canceltButton = WJUtils.FindGameObjectByName(mContent, "CanceltEvent");
        NGUIEventDelegate nguiDelegate = canceltButton.GetComponent<NGUIEventDelegate>();
        nguiDelegate.OnSingleClick += OnHideDialog;       
    }

    protected override void SuperStart()
    {
        base.SuperStart();      
    }

    protected override void OnBeginHide()
    {
        base.OnBeginHide();

        StateBase state = GameObject.Find("GameState").GetComponentInChildren<StateBase>();
        // This runs on any hide, whether from select, cancel or the CanceltEvent click, so the
        // scene reflects the skin choice.
        state.RefreshSphereAndBackground();
    }

    static public int IsNewUnLockedSkin()
    {
        // Checks Sphere_02 to Sphere_04 in order. Example: with 3 login days, Sphere_02 (unlock
        // value 2) already shown and Sphere_03 (unlock value 3) not shown, it returns 3; -1 means
        // nothing new.
        for (int i = 2; i <= 4; ++i)
        {
            // D2 pads the index to two digits, so 3 becomes Sphere_03.
            SkinTemplate skinTemplate = SkinTemplate.Tem(string.Format("Sphere_{0:D2}", i));

            bool isLockToOpen = PUtils.GetLoginDays() >= skinTemplate.unlcokValue;
            if (isLockToOpen && !PUtils.IsUnlockSkinShowDialog(skinTemplate.key))
                return i;

        }
        return -1;
    }

    public void InitUnlockSkin(int skinIndex)
    {
        mSkinIndex = skinIndex;
        // Marks the key through PUtils.SetHavedNewSkin as soon as the popup is filled, before the
        // player makes a choice.
        PUtils.SetHavedNewSkin(string.Format("Sphere_{0:D2}", mSkinIndex));

        UISprite sprite = WJUtils.FindGameObjectByName(mContent, "NewSkin").GetComponent<UISprite>();
        sprite.spriteName = string.Format("Sphere_{0:D2}", mSkinIndex);

        UILabel numLabel = WJUtils.FindGameObjectByName(mContent, "@1015").GetComponent<UILabel>();
        numLabel.text = string.Format(StringsTemplate.Tem("@1015").text
            , SkinTemplate.Tem(string.Format("Sphere_{0:D2}", mSkinIndex)).unlcokValue);
    }

    /// <summary>
    /// --------------------按钮事件-----------------------
    /// </summary>
    /// 
	public void OnClickSelectSkinButton()
    {
        Common.PlaySoundEffect("Common:button");
        GameManagers.instance.SetSelectSphereSkin(mSkinIndex);

        MTHelper.TrackAppsflyerAndFacebook("new balls selected");

        // Only selecting marks the skin watched and refreshes the bottom-bar tips; cancelling
        // leaves both untouched.
        PUtils.SetNewSkinHavedWatch(string.Format("Sphere_{0:D2}", mSkinIndex));
        GameObject.Find("Bottm_Buttons").GetComponent<ButtonEvent>().RefreshSkinTipsVisible();
        Hide(null, true);
    }
    public void onClickCancelButton()
    {
        Common.PlaySoundEffect("Common:button");
        Hide(null, true);
    }
    protected void OnHideDialog(NGUIEventDelegate go)
    {
        Hide(null, true);
    }
}
