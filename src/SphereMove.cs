/*
 * Moves the ball each unpaused frame by integrating its velocity, adding GameManagers.velocityDrag
 * to the vertical speed until SetGameComplate(true), spinning it, and reporting its height to
 * GameManagers. Its collider is on only while falling. A contact with a disc is handed to the
 * StateBase under GameState and marks the ball as colliding for 0.3 seconds.
 * SetPositionZIntoHitValue and ResetPositionDefaultZ move it between depth 0 and defaultPosZ.
 */
using UnityEngine;

public class SphereMove : MonoBehaviour
{
    protected Transform mTransform;
    protected Collider  mCollider;
    public Vector3 velocity = new Vector3(0, 0, 0);

    [HideInInspector]
    public int defaultPosZ = -2;

    protected bool mCollising = false;
    protected bool mGameComplate = false;

    // Use this for initialization
    void Awake()
    {
        mTransform = transform;
        mCollising = false;

        mCollider = GetComponent<Collider>();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManagers.instance && GameManagers.instance.PauseMove)
            return;

        float dt = Time.deltaTime;

        velocity.y += mGameComplate ? 0 : dt * GameManagers.instance.velocityDrag;
    
        // The collider is enabled only while velocity.y is below zero, so a rising ball passes
        // through discs.
        mCollider.enabled = velocity.y < 0;

        float y = (mTransform.position.y + velocity.y * dt);
        float x = mTransform.position.x + velocity.x * dt;
        mTransform.position = new Vector3 (x, y, mTransform.position.z);
        // The rotation step is applied per frame and is not scaled by deltaTime.
        mTransform.Rotate(new Vector3(0, 0, GetEulerAnglesTime()));

        if (GameManagers.instance)
        {
            GameManagers.instance.RefreshSphereArrivedHeight(mTransform.position.y);
        }
    }


    /// <summary>
    /// Degrees per frame: -3 at or below an upward speed of 30, -10 above 90, and linear in
    /// between. For example, velocity.y 60 gives 0.5 * -7 - 3 = -6.5.
    /// </summary>
    float GetEulerAnglesTime ()
    {
        float minVelocity = 30f;
        float maxVelocity = 90f;
        
        if (velocity.y <= minVelocity)
        {
            return -3.0f;
        }
        else if (velocity.y > maxVelocity)
        {
            return -10.0f;
        }
        else
        {
            float cur = (velocity.y - minVelocity) / (maxVelocity - minVelocity);
            float alpha = cur * (-7.0f) - 3.0f;
            return alpha;
        }
    }


    void OnCollisionEnter (Collision collisionInfo)
    {
        // Only the first contact is examined, and objects without a CubeScript are ignored.
        GameObject go = collisionInfo.contacts[0].otherCollider.gameObject;
        CubeScript cs = go.GetComponent<CubeScript>();
        if (cs)
        {
            StateBase state = GameObject.Find("GameState").GetComponentInChildren<StateBase>();
            state.SuperOnCollisionEnter(collisionInfo);
            OnCollisionEnterEnd();
        }
    }


    public void OnCollisionEnterEnd()
    {
        mCollising = true;
        ResetPositionDefaultZ();
        Invoke("SetCollisionFinished", 0.3f);

        Debug.Log("----------change z is -2 ---------------");
    }


    /// <summary>
    /// Restores depth defaultPosZ and unit scale, undoing SetPositionZIntoHitValue.
    /// </summary>
    protected void ResetPositionDefaultZ ()
    {
        mTransform.position = new Vector3(mTransform.position.x, mTransform.position.y, defaultPosZ);
        mTransform.localScale = new Vector3(1, 1, 1);
    }
    
    /// <summary>
    /// Keeps the ball's screen position while moving it to z 0 by adding -defaultPosZ (2 by
    /// default) to its screen depth. The scale becomes the ratio of the new to the old camera
    /// distance; a camera at z -10 straight ahead gives 10 / 8 = 1.25.
    /// </summary>
    public void  SetPositionZIntoHitValue()
    {
        Vector3 pos = Camera.main.WorldToScreenPoint(mTransform.position);
        Vector3 targetpos = Camera.main.ScreenToWorldPoint(new Vector3(pos.x, pos.y, pos.z - defaultPosZ));
        Vector3 beforePos = mTransform.position;
        
        mTransform.position = new Vector3(targetpos.x, targetpos.y, 0);
        
        Debug.Log("----------change z is 0 ---------------");

        
        float beforeDis = Vector3.Distance(new Vector3(beforePos.x, beforePos.y, defaultPosZ), Camera.main.transform.position);
        float nowDis = Vector3.Distance(new Vector3(targetpos.x, targetpos.y, 0), Camera.main.transform.position);
        float alpha = nowDis / beforeDis;
        mTransform.localScale = new Vector3(1 * alpha, 1 * alpha, 1 * alpha);
    }

    protected void SetCollisionFinished ()
    {
        mCollising = false;
    }

    public bool GetIsCollising ()
    {
        return mCollising;
    }

    void OnDestroy ()
    {
        Debug.Log("----destory sphere---");
    }

    /// <summary>
    /// Does not move the ball; it only clears the trail, velocity, rotation and flags.
    /// </summary>
    public void ResetGame ()
    {
        ClearTrailRender();
        mGameComplate = false;
        velocity = new Vector3(0, 0, 0);
        mCollising = false;
        mTransform.rotation = Quaternion.identity;
    }

    public void ClearTrailRender ()
    {
        TrailRenderer render = GetComponentInChildren<TrailRenderer>();
        if (render)
        {
            render.Clear();
        }
    }


    public void SetGameComplate (bool b)
    {
        mGameComplate = b;
    }
}
