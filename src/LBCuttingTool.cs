/*
 * Lets a mesh object be sliced by a world-space plane. Cut converts the plane into local space and
 * splits the mesh with LBMeshCutter. It then clones this GameObject twice, gives each clone one
 * half, and destroys the original in the same frame. Each clone's own Start recomputes its volume
 * and calls InitForce. A piece at or below DiscardMinMass is pushed, released and destroyed later;
 * a heavier piece is pushed along its cut direction and unlocked for further cuts. mIsLocked
 * starts true, so a piece cannot be cut before its Start runs or once it has been discarded.
 */
using UnityEngine;

public class LBCuttingTool : MonoBehaviour
{
    // Public attributes
    /// <summary>
    /// 切割力度
    /// </summary>
    public float CutForce = 100;
    /// <summary>
    /// 是否自动销毁
    /// </summary>
    public bool IsAutoDiscard = true;
    /// <summary>
    /// 自动销毁小于该质量
    /// </summary>
    public float DiscardMinMass = 0.1f;
    /// <summary>
    /// 切割掉落的方向，单位化Vector3
    /// </summary>
    public Vector3 DiscardForceDir = Vector3.one;
    /// <summary>
    /// 切割掉落的方向力度伸缩
    /// </summary>
    public float DiscardForceScale = 1.0f;
    /// <summary>
    /// 销毁延时
    /// </summary>
    public float DiscardDelay = 2.0f;
    /// <summary>
    /// 是否带碰撞
    /// </summary>
    public bool IsCollision = false;
    /// <summary>
    /// 截面UV位移
    /// </summary>
    public Vector2 SectionUvOffset = new Vector2(0, 0);
    /// <summary>
    /// 截面UV尺寸
    /// </summary>
    public Vector2 SectionUvSize = new Vector2(1, 1);
    /// <summary>
    /// 是否切成块状
    /// </summary>
    public bool IsQuad = true;
    /// <summary>
    /// 是否切成正块
    /// </summary>
    public bool IsCenter = true;
    
    /// <summary>
    /// 是否调试
    /// </summary>
    public bool IsDebug = false;

    // Private attributes

    // 切割方向
    protected Vector3 mCutForceDir = Vector3.zero;
    // 用于标记切割是否已经结束
    protected bool mIsLocked = true;
    // MeshFilter 缓存
    protected MeshFilter mMeshFilter = null;
    // MeshCutter 缓存
    protected LBMeshCutter mMeshCutter = null;
    // 体积
    protected float mVolume = 1.0f;

    void Start()
    {
        mMeshCutter = new LBMeshCutter();
        mMeshFilter = GetComponent<MeshFilter>();
        if ((mMeshFilter == null) || gameObject.GetComponent<MeshCollider>() == null)
        {
            Debug.LogError("Need MeshFilter and MeshCollider!");
        }
        else
        {
            // Volume is the product of the local bounding-box sides, so 2×1×0.5 gives 1. If a
            // component is missing it stays 1.
            Vector3 size = mMeshFilter.mesh.bounds.size;
            mVolume = size.x * size.y * size.z;
        }

        InitForce();
    }

    void OnDrawGizmos()
    {
        if (IsDebug)
        {
            Gizmos.color = Color.black;
            Gizmos.DrawSphere(GetComponent<Rigidbody>().worldCenterOfMass, 0.3f);
        }
    }

    /// <summary>
    /// 销毁
    /// </summary>
    protected void DoDestroy()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// 初始化力
    /// </summary>
    protected void InitForce()
    {
        if (GetComponent<Rigidbody>())
        {
            float scalemass = GetComponent<Rigidbody>().mass / 1.0f;
            // A light piece is released rather than pushed, and it stays locked, so it can never
            // be cut again.
            if (IsAutoDiscard && GetComponent<Rigidbody>().mass <= DiscardMinMass)
            {
                // mCutForceDir is local. MultiplyVector turns it into world space without
                // translation, and DiscardForceDir is added before scaling.
                Vector3 wpos = transform.localToWorldMatrix.MultiplyVector(mCutForceDir);
                GetComponent<Rigidbody>().AddForce((wpos + DiscardForceDir) * DiscardForceScale * scalemass);
                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                // When IsCollision is false the piece becomes a trigger and falls through other
                // colliders.
                gameObject.GetComponent<Collider>().isTrigger = !IsCollision;
                // Destruction is scheduled by method name after DiscardDelay seconds.
                Invoke("DoDestroy", DiscardDelay);
            }
            else
            {
                mIsLocked = false;
                // The force is applied in local space and scaled by mass, so the push does not
                // depend on the piece's weight.
                GetComponent<Rigidbody>().AddRelativeForce(mCutForceDir * scalemass * CutForce);
            }
        }
        else
        {
            // Without a Rigidbody the piece is unlocked at once with no push.
            mIsLocked = false;
        }
    }

    /// <summary>
    /// 复制自己并创建一个新的对象，挂上切割碎片
    /// </summary>
    /// <returns>新碎片</returns>
    /// <param name="mesh">碎片Mesh</param>
    /// <param name="force">力的方向</param>
    protected GameObject CreateNewObject(Mesh mesh, Vector3 force)
    {
        GameObject ret;
        // The clone copies every component, including this script. Its Start has not run yet, so
        // mCutForceDir set below is in place before InitForce reads it.
        ret = (GameObject)Object.Instantiate(gameObject);
        ret.layer = gameObject.layer;
        ret.transform.parent = gameObject.transform.parent;
        ret.transform.localPosition = gameObject.transform.localPosition;
        ret.transform.localRotation = gameObject.transform.localRotation;

        ret.GetComponent<MeshFilter>().mesh = mesh;
        ret.GetComponent<MeshCollider>().sharedMesh = mesh;

        if (GetComponent<Rigidbody>() != null)
        {
            float tempvolumn, tempmass;
            tempvolumn = mesh.bounds.size.x * mesh.bounds.size.y * mesh.bounds.size.z;
            // Mass is shared out by bounding-box volume. A parent of mass 4 and volume 2 gives a
            // piece with box volume 0.5 a mass of 1.
            tempmass = GetComponent<Rigidbody>().mass * tempvolumn / mVolume;
            ret.GetComponent<Rigidbody>().mass = tempmass;
            ret.GetComponent<LBCuttingTool>().mCutForceDir = force;
        }

        return ret;
    }

    /// <summary>
    /// 切割成两个
    /// </summary>
    /// <param name="p">切割平面</param>
    /// <param name="retGo1">返回切割出的对象1</param>
    /// <param name="retGo2">返回切割出的对象2</param>
    public void Cut(Plane p, out GameObject retGo1, out GameObject retGo2)
    {
        retGo1 = null;
        retGo2 = null;
        if (mIsLocked == false)
        {
            Mesh newmesh1;
            Mesh newmesh2;
            // For a Unity plane, normal × -distance is a point on the plane. It is converted into
            // this object's local space.
            Vector3 localp = transform.InverseTransformPoint(p.normal * -p.distance);
            Vector3 localn = transform.InverseTransformDirection(p.normal);
            // The local normal is scaled by localScale and renormalized before the local plane is
            // built.
            localn.Scale(transform.localScale);
            localn.Normalize();
            Plane newP = new Plane(localn, localp);
            mMeshCutter.CutMesh(mMeshFilter.mesh, newP, out newmesh1, out newmesh2, SectionUvOffset, SectionUvSize, IsQuad, IsCenter);
            // The original's collider mesh is cleared before the two clones copy this object.
            GetComponent<MeshCollider>().sharedMesh = null;
            // The two pieces get opposite push directions along the local cut normal.
            retGo1 = CreateNewObject(newmesh1, -localn);
            retGo2 = CreateNewObject(newmesh2, localn);
            // Removes the original within this frame. The returned clones remain valid.
            DestroyImmediate(gameObject);
        }
    }

    /// <summary>
    /// 获取体积
    /// </summary>
    /// <returns>体积</returns>
    public float QueryVolume()
    {
        // This is the bounding-box volume from Start, not the mesh's true volume.
        return mVolume;
    }
}
