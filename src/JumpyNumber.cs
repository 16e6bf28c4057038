/*
 * Animates a UILabel counting from its current value toward ResultValue: every TickTime seconds it
 * steps by JumpyFactor of the remaining gap, at least 1, and plays a clock sound. SetCurValue
 * jumps to a value without animating.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class JumpyNumber : MonoBehaviour {

    public float TickTime = 0.1f;
    public int ResultValue = 0;
    public float JumpyFactor = 0.2f;
    public string PrefixStr = "";
    public string SuffixStr = "";

	// Use this for initialization
    void Start() { 
        mValueLab = GetComponent<UILabel>();

        // The label is written here only when the value already matches the target; otherwise the
        // first step in Update writes it.
        if (ResultValue == mValue) {
            mValueLab.text = PrefixStr + mValue.ToString() + SuffixStr;
        }
    }

	void Update() {
        mTickDelta += Time.deltaTime;

        if (mTickDelta > TickTime) {
            mTickDelta = 0f;

            if (ResultValue != mValue) {
                int offsetValue = ResultValue - mValue;

                // For example, with a gap of 50 and a factor of 0.2, the steps are 10, 8, 6, 5 and
                // so on, shrinking to steps of 1; the sign of the gap sets the direction.
                int actualOffset = Mathf.Max(1, (int)(Mathf.Abs(offsetValue) * JumpyFactor));
                actualOffset *= offsetValue / Mathf.Abs(offsetValue);

                mValue += actualOffset;

                mValueLab.text = PrefixStr + mValue.ToString() + SuffixStr;

                if (Common.IsPlaySoundEffect("Common:clock")) {
                    Common.PlaySoundEffect("Common:clock");
                }
            }
        }
	}

    public void SetCurValue(int v) {
        mValue = v;
        mValueLab.text = PrefixStr + mValue.ToString() + SuffixStr;
    }

    protected int mValue = 0;
    protected float mTickDelta = 0f;

    protected UILabel mValueLab = null;
}
