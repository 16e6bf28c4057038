/*
 * When the UIButton on the same object is clicked, plays a button animation and a sound effect,
 * each behind its own switch; Start registers the handler.
 */
using UnityEngine;

public class ButtonEffect : MonoBehaviour {

    public bool    NeedSoundEffect = true;
    public bool    NeedAnimation = true;

	// Use this for initialization
    void Start() {
        UIButton uibutton = gameObject.GetComponent<UIButton>();
        if (uibutton != null)
        {
            // The handler is bound by its method name as a string, so renaming OnButtonEffect
            // silently breaks the hookup.
            uibutton.onClick.Add(new EventDelegate(this, "OnButtonEffect"));
        }
    }
	
    void OnButtonEffect() {
        // Play animation
        if (NeedAnimation) {
            Animation ani = gameObject.GetComponent<Animation>();
            // The Animation component and its clip are created only on the first click when none
            // exists, then reused.
            if (ani == null) {
                ani = gameObject.AddComponent<Animation>();
                ani.clip = Instantiate(Resources.Load("Animation/Button")) as AnimationClip;
                ani.AddClip(ani.clip, "Button(Clone)");
            }
            ani.Play();
        }

        // Play sound effect
        if (NeedSoundEffect) {
            Common.PlaySoundEffect("Common:button");
        }
    }
}
