/*
 * Moves each cube, switches its collider off and returns it to its pool once it falls behind the
 * sphere, and tests whether points fall within its span. Auto-deleting cubes drift along x at
 * Speed unless the game is paused. Once per second they disable their collider after dropping
 * below the screen beneath the "Sphere" object, and despawn once they are far left of the screen.
 * Bouncing cubes under ResTeamB cycle through three colours. ContainsMiddle checks a point against
 * a separate "_Check" object found by CubeKey.
 */
using UnityEngine;

public class CubeScript : MonoBehaviour {
    

    public UnityEngine.Vector3 SaveScreenPos;

    public bool isAutoDelete = true;
    protected float mTime;
    protected bool mIntoScene;
    protected Transform mSphereTrans;
    protected Transform mTransform;
    protected bool mColliderEnable;

    public string CubeKey = "Cube001";

    public bool isBounce = false;
    public float Speed = 0f;

    protected MeshRenderer mMeshRenderer;
    protected float mTimeColor = 0f;
    protected int mChangeColorIndex = 0;
    
    
    void Awake()
    {
        mIntoScene = false;
        mColliderEnable = true;
        mSphereTrans = GameObject.Find("Sphere").transform;
        mTransform = transform;
        mMeshRenderer = gameObject.GetComponent<MeshRenderer>();
        // Only the non-auto-deleting object named "Cube_First" records its starting screen
        // position.
        if (!isAutoDelete && gameObject.name.Equals("Cube_First"))
        {
            SaveScreenPos = Camera.main.WorldToScreenPoint(mTransform.position);
        }
    }
    void Update()
    {
        ChangeColor();
        if (!isAutoDelete)
        {
            return;
        }
        // Together with the reset below, the collider and removal checks run about once per
        // second; resetting to 0 drops any overshoot past 1 s.
        mTime += Time.deltaTime;
        if (Speed != 0 && GameManagers.instance && !GameManagers.instance.PauseMove)
        {
            mTransform.position = new Vector3(mTransform.position.x + Speed * Time.deltaTime, mTransform.position.y, mTransform.position.z);
        }
        if (mTime >= 1f && mColliderEnable)
        {
            if (mTransform.position.y < mSphereTrans.position.y)
            {
                // Screen y is measured in pixels from the bottom edge, so -40 means 40 pixels
                // below the screen; the flag keeps the collider from being disabled again.
                if (Camera.main.WorldToScreenPoint(mTransform.position).y < -40)
                {
                    mColliderEnable = false;
                    GetComponent<Collider>().enabled = false;
                }
            }
        }
        if (mTime >= 1f)
        {
            if (IsRemoved(transform.position))
            {
                DeleteCube();
            }
        }
        if (mTime >= 1f)
        {
            mTime = 0;
        }
    }

    public bool IsRemoved(Vector3 worldPos)
    {
        Vector3 pos = Camera.main.WorldToScreenPoint(worldPos);
        // The x comparison uses this cube's own position, while the screen test uses worldPos;
        // both must hold, with screen x below -500.
        if (transform.position.x < mSphereTrans.position.x && pos.x < -500)
        {
            return true;
        }
        return false;
    }

    protected void ChangeColor()
    {
        if (isBounce &&
        PUtils.sResTeam == PUtils.ResourcesTeam.ResTeamB)
        {
            mTimeColor += Time.deltaTime;
            if (mTimeColor >= 0.2f)
            {
                mTimeColor = 0;
                mChangeColorIndex++;
                // The index goes 1, 2, 3, 1, ... starting from 0, so the three colours repeat
                // every 0.6 s.
                if (mChangeColorIndex >= 4)
                {
                    mChangeColorIndex = 1;
                }

                if (mChangeColorIndex == 1)
                {
                    mMeshRenderer.material.SetColor("_Color", new Color(255f / 255f, 208f / 255f, 66f / 255f, 255f / 255f));
                }
                else if (mChangeColorIndex == 2)
                {
                    mMeshRenderer.material.SetColor("_Color", new Color(84f / 255f, 243f / 255f, 246f / 255f, 255f / 255f));
                }
                else
                {
                    mMeshRenderer.material.SetColor("_Color", new Color(225f / 255f, 98f / 255f, 128f / 255f, 255f / 255f));
                }
            }
        }
    }

    public void DeleteCube()
    {
        if (isAutoDelete && GameManagers.instance)
        {
            GameManagers.instance.RemoveCubeFromList(gameObject);
            // The pool name comes from the current level, e.g. level 7 gives "Spawn007".
            string spawnPoolName = string.Format("Spawn{0:D3}", GameManagers.instance.GetGameLevel());
            PathologicalGames.SpawnPool spawnPool = null;
            PathologicalGames.PoolManager.Pools.TryGetValue(spawnPoolName, out spawnPool);
            // The cube leaves the manager's list in every case, but it is despawned only if the
            // pool exists and knows its prefab.
            if (spawnPool && spawnPool.GetPrefab(gameObject.transform))
            {
                spawnPool.Despawn(gameObject.transform);
            }
        }
    }

    //判断 点pt 是否 在我的2个端点之间
    public bool ContainsMiddle(Vector3 point)
    {
        //是true直接是true
        if (isBounce)
        {
            // Bouncing cubes accept every point.
            return true;
        }
        Vector3 localPoint = transform.InverseTransformPoint(point);
        string cubeChildName = CubeKey + "_Check";
        GameObject cubeChild = GameObject.Find(cubeChildName);
        if (cubeChild == null)
        {
            return false;
        }
        // The point keeps the same position relative to the check object that it had relative to
        // this cube.
        Vector3 childWorldPos = cubeChild.transform.TransformPoint(localPoint);

        Collider collider = cubeChild.GetComponent<Collider>();
        // Collider bounds are a world-space box, so the test only compares x against its left and
        // right edges.
        float xleft = collider.bounds.center.x - collider.bounds.size.x * 0.5f;
        float xright = collider.bounds.center.x + collider.bounds.size.x * 0.5f;

        if (childWorldPos.x >= xleft && childWorldPos.x <= xright)
            return true;
        else
            return false;
        
    }
    
}
