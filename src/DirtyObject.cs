/*
 * Defers refresh work: once flagged dirty, the next Update calls OnDoRefresh and clears the flag;
 * it starts dirty, so the first frame refreshes.
 */
using UnityEngine;

public class DirtyObject : MonoBehaviour {

    public bool IsDirty {
        get {
            return mIsDirty;
        }
        set {
            mIsDirty = value;
        }
    }

    public void Dirty() 
    {
        IsDirty = true;
    }

    protected virtual void OnDoRefresh() {

    }

    protected virtual void SuperUpdate () {
        if (mIsDirty) {
            OnDoRefresh();
            mIsDirty = false;
        }
    }

    void Update () {
        SuperUpdate();
    }

    protected bool mIsDirty = true;

}
