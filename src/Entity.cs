using UnityEngine;

public class Entity : MonoBehaviour {

    public delegate void AnimationCompleted();
    public event AnimationCompleted OnAnimationCompleted = null;
    public delegate void AnimationCompletedWithName(string name, Entity sender, int loopTimes);
    public event AnimationCompletedWithName OnAnimationCompletedWithName = null;

    public float AnimationSpeed {
        get {
            return mAnimationSpeed;
        }
        set {
            mAnimationSpeed = value;
            if (null != GetComponent<Animation>()[mCurrentAnimationName])
                GetComponent<Animation>()[mCurrentAnimationName].speed = mAnimationSpeed;
        }
    }

    public float AnimationSchedule {
        get {
            if (false == IsPlaying() || null == GetComponent<Animation>()[mCurrentAnimationName]) {
                return 1.0f;
            }
            else {
                return GetComponent<Animation>()[mCurrentAnimationName].time / GetComponent<Animation>()[mCurrentAnimationName].length;
            }
        }
    }

	// Update is called once per frame
    void Update() {
        OnPreTick();

        AnimationState curAniState = null;
        if (null != GetComponent<Animation>()) {
            curAniState = GetComponent<Animation>()[mCurrentAnimationName];
        }

        if (curAniState) {

            if (mIsCompleted) {

                // Restore the flag
                if (curAniState.time == 0f || curAniState.time > curAniState.length) {
                    curAniState.time = 0f;
                    mIsCompleted = false;
                }
            }
            else {

                if (GetComponent<Animation>().IsPlaying(mCurrentAnimationName) == false 
                 || mMaxAniCompletedProcess <= (curAniState.time / curAniState.length)) {

                    mIsCompleted = true;
                    ++mLoopTimes;

                    if (null != OnAnimationCompleted) {
                        OnAnimationCompleted();
                    }
                    if (null != OnAnimationCompletedWithName) {
                        OnAnimationCompletedWithName(mCurrentAnimationName, this 
                            , mLoopTimes);
                    }
                    OnNotifyAnimationCompleted(mCurrentAnimationName);
                }
            }
        }

        OnTick();
    }

    protected virtual void OnTick() {

    }

    protected virtual void OnPreTick() {

    }

    protected virtual void OnNotifyAnimationCompleted(string name) {

    }

    protected void DelayPlay() {
        PlayAnimation(mDelayAniName, mDelayMode, 0.1f, 0.9f);
    }

    /// <summary>
    /// Play animation, after delay seconds
    /// </summary>
    /// <param name="name">Animation name you want to play</param>
    /// <param name="delay">The delay play seconds</param>
    public void DelayPlayAnimation(float delay, string name, WrapMode wm) {

        mDelayMode = wm;
        mDelayAniName = name;

        Invoke("DelayPlay", delay);
    }
    
    /// <summary>
    /// Play animation immediately, only play once
    /// </summary>
    /// <param name="name">Animation name you want to play</param>
    /// <param name="fadelength">Fade back length</param>
    /// <param name="maxAniCompletedProcess">The max animation complete process. If the animation process exceed this value, consider current animation completed. </param>
    public virtual void PlayAnimation(string name, float fadelength, float maxAniCompletedProcess = 0.9f) {
        PlayAnimation(name, WrapMode.Once, fadelength, maxAniCompletedProcess);
    }

    /// <summary>
    /// Play animation immediately
    /// </summary>
    /// <param name="name">Animation name you want to play</param>
    /// <param name="wm">The wrap mode of the animation, only support WrapMode.Once and WrapMode.Loop</param>
    /// <param name="fadelength">Fade back length</param>
    /// <param name="maxAniCompletedProcess">The max animation complete process. If the animation process exceed this value, consider current animation completed. </param>
    public virtual void PlayAnimation(string name, WrapMode wm, float fadelength, float maxAniCompletedProcess = 0.9f) {

        if (null != GetComponent<Animation>()) {
            GetComponent<Animation>().CrossFade(name, fadelength);
            mMaxAniCompletedProcess = maxAniCompletedProcess;

            GetComponent<Animation>()[name].wrapMode = wm;
            GetComponent<Animation>()[name].speed = mAnimationSpeed;

            mCurrentAnimationName = name;

            mIsCompleted = false;
            mLoopTimes = 0;
        }
    }
    
    /// <summary>
    /// Stop animation
    /// </summary>
    public virtual void StopAnimation() {

        if (null != GetComponent<Animation>()) {
            GetComponent<Animation>().Stop();
        }
    }
    
    /// <summary>
    /// Checks if any animation is playing.
    /// </summary>
    /// <returns>Return true if any animation is playing, otherwise return false</returns>
    public bool IsPlaying() {
        return null != GetComponent<Animation>() ? GetComponent<Animation>().isPlaying : false;
    }

    /// <summary>
    /// Checks if the named animation is playing.
    /// </summary>
    /// <param name="name">Animation name want to check</param>
    /// <returns>Return true if the named animation is playing, otherwise return false</returns>
    public bool IsPlaying(string name) {
        return null != GetComponent<Animation>() ? GetComponent<Animation>().IsPlaying(name) : false;
    }

    protected string mCurrentAnimationName = "";
    protected float mMaxAniCompletedProcess = 0.9f;
    protected float mAnimationSpeed = 1f;

    protected string mDelayAniName = "";
    protected WrapMode mDelayMode = WrapMode.Loop;

    protected int mLoopTimes = 0;
    protected bool mIsCompleted = false;
}
