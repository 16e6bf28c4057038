/*
 * Runs the level HUD: level label, target height, progress bar, height tip and pass marker. Awake
 * looks up the widgets and the background renderer by name. ResetGameLevel writes the level texts
 * and sets the bar to zero. RefreshGameArrivedHeight sets the bar to the reached height divided by
 * targetScript.TargetHeight, then moves the tip, passes the value to the background shader and
 * updates the pass sprite. The shown height uses mTargetHeight, read from
 * TargetScript.GetGameTargetHeight(), which is a separate value from the one the bar divides by.
 */
using UnityEngine;

public class GameLevel : MonoBehaviour {
    public TargetScript targetScript;
    protected UILabel mGLevelLabel;
    protected UILabel mGPassHeight;
    protected UIProgressBar mProgressBar;
    protected UIButton mHeightButtonTips;
    protected UILabel mHeightButtonLabel;
    protected float mHeightBarWidth;

    public int mTargetHeight;

    protected UISprite mPassLevelbg;
    protected MeshRenderer mBackground = null;
    void Awake()
    {
        mGLevelLabel = WJUtils.FindComponent<UILabel>(gameObject, "Label_Level");
        mGPassHeight = WJUtils.FindComponent<UILabel>(gameObject, "Label_Pass_Height");
        mProgressBar = WJUtils.FindComponent<UISprite>(gameObject, "bar").GetComponent<UIProgressBar>();
        mHeightButtonTips = WJUtils.FindComponent<UIButton>(gameObject, "heightTip");
        mHeightButtonLabel = WJUtils.FindComponent<UILabel>(gameObject, "HeightTipsLabel");
        mHeightBarWidth = WJUtils.FindComponent<UIWidget>(gameObject, "HeightTipsLayer").localSize.x;
        mBackground = GameObject.Find("BackGround").GetComponent<MeshRenderer>();
        mPassLevelbg = WJUtils.FindComponent<UISprite>(gameObject, "Pass_Level_bg");
    }


	void Update () 
    {
	}

    

    public void ResetGameLevel()
    {
        
        int level = GameManagers.instance.GetGameLevel();
        mTargetHeight = TargetScript.GetGameTargetHeight();
        mGLevelLabel.text = string.Format(StringsTemplate.Tem("@1006").text, level);
        mGPassHeight.text = string.Format(StringsTemplate.Tem("@1007").text, mTargetHeight);

        mProgressBar.value = 0;

        // -1000 moves the tip well left of the bar at the start of a level.
        RefreshHeightTipsPosition(-1000);
        RefreshPassLevelBackground();
    }

    public void RefreshGameArrivedHeight(float newHeight)
    {
        // For example, a height of 30 with a TargetHeight of 120 gives 0.25, and the tip moves a
        // quarter of the bar width.
        float progressValue = newHeight / targetScript.TargetHeight;
        mProgressBar.value = progressValue;

        RefreshHeightTipsPosition(mProgressBar.value * mHeightBarWidth);
        RefeshBackGroundShaderProperties();
        RefreshPassLevelBackground();
    }

    protected void RefreshPassLevelBackground()
    {
        // For values strictly between 0 and 1 the sprite keeps whatever it was last set to.
        if (mProgressBar.value >= 1)
        {
            mPassLevelbg.spriteName = "bg_target_bg";
        }
        else if (mProgressBar.value == 0)
        {
            mPassLevelbg.spriteName = "bg_target";
        }
    }

    protected void RefeshBackGroundShaderProperties()
    {
        mBackground.material.SetFloat("_ColorTargetRange", mProgressBar.value);
    }

    //专门为 UIButton 的 HeightTip 用的.
    public void RefreshHeightTipsPosition(float posX)
    {
        Vector3 oldPosition = mHeightButtonTips.transform.localPosition;
        mHeightButtonTips.transform.localPosition = new Vector3(posX, oldPosition.y, oldPosition.z);

        // The cast cuts off the fraction: 0.25 × 130 = 32.5 shows as 32.
        int arraivedHeight = (int)(mProgressBar.value * mTargetHeight);
        mHeightButtonLabel.text = string.Format(StringsTemplate.Tem("@1007").text, arraivedHeight);
    }

    public float GetProgressBarPercet()
    {
        // A value of 0.25 returns 25.
        return mProgressBar.value * 100;
    }

    public int GetDeadHeight()
    {
        return (int)(mProgressBar.value * mTargetHeight);
    }
}
