/*
 * Fakes a soft body with physics: a ring of edge points, each with a Rigidbody, is tied by
 * zero-length springs to one main point and, optionally, to each other. At start, every mesh
 * vertex and every named child gets a fixed set of normalized inverse-distance weights, one per
 * edge point. Each frame, each edge point's drift from its rest position, measured in the main
 * point's frame, is blended through those weights and added to the rest vertices and child
 * positions, while this object copies the main point's pose. In edit mode only the mesh, children
 * and point layout are set up, so the model can be inspected without physics.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class LorvoRoObject : MonoBehaviour 
{
    /// <summary>
    /// One edge point: its body, its rest position in the root's local space, and its current drift
    /// from that rest position.
    /// </summary>
    public class ReferencePoint
    {
        public Rigidbody Target = null;
        public Vector3 InitialPos = Vector3.zero;
        public Vector3 OffsetPerFrame = Vector3.zero;
    }

	/// <summary>
	/// Children of the root must carry exactly one of these names; CreatePhysicsObject sorts them
	/// by name and logs any other name as an error.
	/// </summary>
	public const string s_main_point_name = "MainPoint";
	public const string s_point_name = "Point";

	/// <summary>
	/// Only direct children with exactly this name are moved along with the deformation.
	/// </summary>
	public string SubGameObjectName = "SubGameObject";
	/// <summary>
	/// Exponent applied to distance before inverting it; larger values make each vertex follow its
	/// nearest edge points more strongly.
	/// </summary>
	public float ViscosityFactor = 1.0f;
    public float ReferencePointRadius = 0.1f;
    public bool IsInterconnect = true;
    public GameObject ReferencePointRoot = null;
    public bool IsKinematic = false;
    public float Mass = 1.0f;
    public float Drag = 0.1f;
    public float JDamper = 0.0f;
    public float JSpring = 10.0f;
    public bool IsDebug = true;

    protected Mesh mMesh = null;
    protected Vector3[] mVertices = null;
    protected Vector3[] mInitialVertices = null;
    protected Rigidbody mMainRigidbody = null;
    protected ReferencePoint[] mReferencePoints = null;
    protected float[,] mVertexViscosityMap = null;
	protected float[,] mSubGameObjectViscosityMap = null;
	protected Vector3[] mInitialSubGameObjectPos = null;
	protected List<GameObject> mSubGameObjects = null;

    /// <summary>
    /// Order matters: the point layout reads mMesh bounds, so InitMesh must run first, and the
    /// weight maps need mReferencePoints, which only CreatePhysicsObject fills.
    /// </summary>
    void Start() 
    {
        if (!InitMesh())
            return;

		InitSubGameObjects();

		if (ReferencePointRoot == null)
            CreateReferencePointsInfo();

        //在编辑器模式下调试模型
        if (Application.isPlaying)
        {
            CreatePhysicsObject();
            IgnoreReferencePointsCollision();
            CalcVertexViscosityMap();
			CalcSubGameObjectViscosityMap();
        }
    }

    /// <summary>
    /// Offsets are computed first so that the mesh and children in this same frame use this frame's
    /// drift.
    /// </summary>
    void Update() 
    {
        //在编辑器模式下调试模型
        if (Application.isPlaying)
        {
            RecalculateReferencePointsOffset();
            UpdateTransform();
            UpdateMesh();
			UpdateSubGameObjects();
        }
    }

    //初始化模型顶点的信息
    protected bool InitMesh()
    {
        bool isSucess = false;

        MeshFilter meshFilter = GetComponent<MeshFilter>();
        if(meshFilter)
        {
            // In play mode the per-object mesh copy is edited so the shared asset stays untouched;
            // edit mode reads the shared mesh.
            mMesh = Application.isPlaying ? meshFilter.mesh : meshFilter.sharedMesh;
            if(mMesh)
            {
                isSucess = true;

                //开启更新
                mMesh.MarkDynamic();

                //获取模型顶点信息
                mVertices = mMesh.vertices;
                // A separate rest copy is kept because mVertices is overwritten every frame in
                // UpdateMesh.
                mInitialVertices = new Vector3[mVertices.Length];
                for (int loop = 0; loop < mInitialVertices.Length; loop++)
                    mInitialVertices[loop] = mVertices[loop];
            }
            else
                Debug.LogError("[LorvoRoObject]: 没有 Mesh!");
        }
        else
            Debug.LogError("[LorvoRoObject]: 没有 MeshFilter!");

        return isSucess;
    }

	//初始化子对象
	protected void InitSubGameObjects()
	{
		mSubGameObjects = new List<GameObject>();
		for(int loop=0; loop<transform.childCount; loop++)
		{
			GameObject go = transform.GetChild(loop).gameObject;
			if(go.name == SubGameObjectName)
				mSubGameObjects.Add(go);
		}

		// With no matching children mInitialSubGameObjectPos stays null; the later sub-object
		// methods check Count before using it.
		if(mSubGameObjects.Count > 0)
		{
			mInitialSubGameObjectPos = new Vector3[mSubGameObjects.Count];
			for(int loop=0; loop<mSubGameObjects.Count; loop++)
				mInitialSubGameObjectPos[loop] = mSubGameObjects[loop].transform.localPosition;
		}
	}

    //创建参考点信息
    protected void CreateReferencePointsInfo()
    {
        if(ReferencePointRoot)
            DestroyImmediate(ReferencePointRoot);

        // The root is made a sibling with this object's pose, so the points' local positions share
        // the mesh's local space and the points move freely without being dragged by this object.
        ReferencePointRoot = new GameObject(gameObject.name + "_ReferencePoints");
        ReferencePointRoot.transform.parent = transform.parent;
        ReferencePointRoot.layer = gameObject.layer;
        ReferencePointRoot.transform.position = transform.position;
        ReferencePointRoot.transform.localRotation = transform.localRotation;
        ReferencePointRoot.transform.localScale = transform.localScale;

        //创建主参考点
        WJUtils.AddChild(ReferencePointRoot, new GameObject(s_main_point_name), true);

        //创建边参考点
		float radius;
		int pointCount = 8;
		// Angle step in radians: 2π/8, i.e. 45 degrees. For loop 2 the angle is 90 degrees, giving
		// (0, bounds.size.y, 0); the ring is an ellipse spanning the full mesh size on each axis,
		// in the z = 0 plane.
		radius = 2 * Mathf.PI / pointCount;
        for (int loop = 0; loop < pointCount; loop++)
        {
            Vector3 pos = new Vector3(Mathf.Cos(radius * loop) * mMesh.bounds.size.x, Mathf.Sin(radius * loop) * mMesh.bounds.size.y, 0.0f);
            GameObject point = new GameObject(s_point_name);
            WJUtils.AddChild(ReferencePointRoot, point, true);
            point.transform.localPosition = pos;
        }
    }

    //创建物理模型
    protected void CreatePhysicsObject()
    {
        GameObject point;
        int referencePointIndex = 0;
        // Sized on the assumption that exactly one child is the main point and all others are edge
        // points.
        mReferencePoints = new ReferencePoint[ReferencePointRoot.transform.childCount - 1];
        mMainRigidbody = null;
        for (int loop = 0; loop < ReferencePointRoot.transform.childCount; loop ++)
        {
            point = ReferencePointRoot.transform.GetChild(loop).gameObject;

            //移除原来的SpringJoint组件
            SpringJoint[] sjs = point.GetComponents<SpringJoint>();
            if(sjs != null)
            {
                for (int innerLoop = 0; innerLoop < sjs.Length; innerLoop ++)
                    Destroy(sjs[innerLoop]);
            }

            if(point.name == s_main_point_name)
            {
                if(mMainRigidbody)
                    Debug.LogError("[LorvoRoObject]: 只能有一个 MainPoint !");

                mMainRigidbody = AppendRigidbody(point);            //载入刚体
                mMainRigidbody.isKinematic = IsKinematic;

            }
            else if(point.name == s_point_name)
            {
                mReferencePoints[referencePointIndex] = new ReferencePoint();
                mReferencePoints[referencePointIndex].Target = AppendRigidbody(point);            //载入刚体
                mReferencePoints[referencePointIndex].InitialPos = point.transform.localPosition;
                ++referencePointIndex;

            }
            else
                Debug.LogError("[LorvoRoObject]: 参考点命名错误，只能是 MainPoint 或 Point!");
        }

        //创建中点与边点的连接
        SpringJoint sj;
        // Zero min and max distance make each spring pull its edge point back toward its rest
        // separation from the main point, with strength JSpring.
        for (int loop = 0; loop < mReferencePoints.Length; loop ++)
        {
            sj = mReferencePoints[loop].Target.gameObject.AddComponent<SpringJoint>();
            sj.damper = JDamper;
            sj.minDistance = 0.0f;
            sj.maxDistance = 0.0f;
            sj.spring = JSpring;
            sj.connectedBody = mMainRigidbody;
        }

        //创建两两点的连接
        if(IsInterconnect)
        {
            // Each unordered pair is joined once: with 8 edge points that is 28 extra joints.
            for (int loop = 0; loop < mReferencePoints.Length - 1; loop ++)
            {
                for (int innerLoop = loop + 1; innerLoop < mReferencePoints.Length; innerLoop ++)
                {
                    sj = mReferencePoints[loop].Target.gameObject.AddComponent<SpringJoint>();
                    sj.damper = JDamper;
                    sj.minDistance = 0.0f;
                    sj.maxDistance = 0.0f;
                    sj.spring = JSpring;
                    sj.connectedBody = mReferencePoints[innerLoop].Target;
                }

            }

        }

    }

    //设置参考点的碰撞体互相忽略，但不忽略体内的边碰撞体
    protected void IgnoreReferencePointsCollision()
    {
        // Edge points never collide with the main point or with each other, so only the springs
        // shape the ring; collisions with other scene colliders still happen.
        for (int loop = 0; loop < mReferencePoints.Length; loop ++)
            Physics.IgnoreCollision(mReferencePoints[loop].Target.gameObject.GetComponent<Collider>(), mMainRigidbody.gameObject.GetComponent<Collider>());

        for (int loop = 0; loop < mReferencePoints.Length; loop ++)
        {
            for (int innerLoop = loop + 1; innerLoop < mReferencePoints.Length; innerLoop ++)
            {
                Physics.IgnoreCollision(mReferencePoints[loop].Target.gameObject.GetComponent<Collider>(), mReferencePoints[innerLoop].Target.gameObject.GetComponent<Collider>());
            }

        }

    }

    //先计算粘性表
    protected void CalcVertexViscosityMap()
    {
        mVertexViscosityMap = new float[mVertices.Length, mReferencePoints.Length];
        CalcViscosityMap(ref mVertices, ref mReferencePoints, ref mVertexViscosityMap);
    }

	protected void CalcSubGameObjectViscosityMap()
	{
		if(mSubGameObjects.Count > 0)
		{
			mSubGameObjectViscosityMap = new float[mSubGameObjects.Count, mReferencePoints.Length];
			CalcViscosityMap(ref mInitialSubGameObjectPos, ref mReferencePoints, ref mSubGameObjectViscosityMap);
		}
	}

    //计算粘性表
    protected void CalcViscosityMap(ref Vector3[] points, ref ReferencePoint[] rpoints, ref float[,] map)
    {
        float distance, sum;
        for (int loop = 0; loop < points.Length; loop ++)
        {
            sum = 0.0f;
            for (int innerLoop = 0; innerLoop < rpoints.Length; innerLoop ++)
            {
                distance = Vector3.Distance(points[loop], rpoints[innerLoop].InitialPos);
                distance = Mathf.Pow(distance, ViscosityFactor);
                float value = float.MaxValue;
                if(distance > 0.0f)
                    value = 1.0f / distance;
                sum += value;
            }

            // Distances are recomputed rather than cached, so this second pass divides the same
            // raw values by the finished sum.
            for (int innerLoop = 0; innerLoop < rpoints.Length; innerLoop ++)
            {
                distance = Vector3.Distance(points[loop], rpoints[innerLoop].InitialPos);
                distance = Mathf.Pow(distance, ViscosityFactor);
                float value = float.MaxValue;
                if(distance > 0.0f)
                    value = 1.0f / distance;
                map[loop, innerLoop] = value / sum;
            }
        }
    }

    //计算参考点的向量偏移
    protected void RecalculateReferencePointsOffset()
    {
        for (int loop = 0; loop < mReferencePoints.Length; loop ++)
        {
            // Taking the edge point into the main point's local frame strips out the body's
            // overall movement and rotation, leaving only how the ring has deformed.
            mReferencePoints[loop].OffsetPerFrame = mMainRigidbody.transform.worldToLocalMatrix.MultiplyPoint(mReferencePoints[loop].Target.transform.position);
            mReferencePoints[loop].OffsetPerFrame -= mReferencePoints[loop].InitialPos;
        }
    }

    //更新顶点信息
    protected void UpdateMesh()
    {
        Vector3 vecOffset;
        // Each vertex moves by the weighted sum of edge drifts: weights 0.75 and 0.25 with drifts
        // (0.2,0,0) and (0,0.4,0) give an offset of (0.15,0.1,0) added to the rest vertex.
        for (int loop = 0; loop < mVertices.Length; loop ++)
        {
            vecOffset = Vector3.zero;
            for (int innerLoop = 0; innerLoop < mReferencePoints.Length; innerLoop ++)
                vecOffset += mVertexViscosityMap[loop, innerLoop] * mReferencePoints[innerLoop].OffsetPerFrame;

            mVertices[loop] = mInitialVertices[loop] + vecOffset;
        }

        // The whole array is assigned back because the mesh keeps its own vertex data; normals are
        // rebuilt so lighting follows the new shape.
        mMesh.vertices = mVertices;
        mMesh.RecalculateNormals();
    }

	protected void UpdateSubGameObjects()
	{
		if(mSubGameObjects.Count == 0)
			return;

		Vector3 vecOffset;
		for(int loop=0; loop<mInitialSubGameObjectPos.Length; loop++)
		{
			vecOffset = Vector3.zero;
			for (int innerLoop = 0; innerLoop < mReferencePoints.Length; innerLoop++)
				vecOffset += mSubGameObjectViscosityMap[loop, innerLoop] * mReferencePoints[innerLoop].OffsetPerFrame;

			// Positions are written as local positions, the same space the rest positions were
			// read in.
			mSubGameObjects[loop].transform.localPosition = mInitialSubGameObjectPos[loop] + vecOffset;
		}
	}

    //更新变化
    protected void UpdateTransform()
    {
        // The visible object follows the main point, including its scale. The point's scale is
        // local to the root, a sibling of this object, so the root's scale is applied as well.
        transform.position = mMainRigidbody.transform.position;
        transform.rotation = mMainRigidbody.transform.rotation;
        transform.localScale = Vector3.Scale(ReferencePointRoot.transform.localScale, mMainRigidbody.transform.localScale);
    }

    //关联刚体
    protected Rigidbody AppendRigidbody(GameObject go)
    {
        // An existing Rigidbody is reused, but its mass and drag are always overwritten with the
        // shared inspector values.
        Rigidbody rb = go.GetComponent<Rigidbody>();
        if(!rb)
            rb = go.AddComponent<Rigidbody>();

        rb.mass = Mass;
        rb.drag = Drag;

        // Any existing collider is replaced by a sphere of ReferencePointRadius so every point has
        // the same collision size.
        if(rb.gameObject.GetComponent<Collider>())
            Destroy(rb.gameObject.GetComponent<Collider>());

        rb.gameObject.AddComponent<SphereCollider>().radius = ReferencePointRadius;

        return rb;
    }

    //重设参考点数量
    public void RefreshReferencePoints()
    {
        // Rebuilds only the rest positions of the edge points from the root's current children;
        // entries get no Target body, so the physics setup is not rebuilt here.
        if(ReferencePointRoot == null)
            CreateReferencePointsInfo();

        ReferencePointRoot.transform.position = transform.position;
        ReferencePointRoot.transform.rotation = transform.rotation;
        ReferencePointRoot.transform.localScale = transform.localScale;

        GameObject point;
        int referencePointIndex = 0;
        mReferencePoints = new ReferencePoint[ReferencePointRoot.transform.childCount - 1];
        for (int loop = 0; loop < ReferencePointRoot.transform.childCount; loop ++)
        {
            point = ReferencePointRoot.transform.GetChild(loop).gameObject;

            if(point.name == s_point_name)
            {
                mReferencePoints[referencePointIndex] = new ReferencePoint();
                mReferencePoints[referencePointIndex].InitialPos = point.transform.localPosition;
                ++referencePointIndex;

            }
        }
    }

    //重设物理参数
    public void RefreshPhysicsParam()
    {
        // Needs CreatePhysicsObject to have run, since it reuses mMainRigidbody and the existing
        // joints; only mass, drag, kinematic state, damper and spring are reapplied, not collider
        // size or joint distances.
        mMainRigidbody.isKinematic = IsKinematic;
        mMainRigidbody.drag = Drag;
        mMainRigidbody.mass = Mass;
        SpringJoint[] sjs = mMainRigidbody.gameObject.GetComponents<SpringJoint>();
        if(sjs != null)
        {
            for (int innerLoop = 0; innerLoop < sjs.Length; innerLoop ++)
            {
                sjs[innerLoop].damper = JDamper;
                sjs[innerLoop].spring = JSpring;
            }
        }
        
        for (int loop = 0; loop < mReferencePoints.Length; loop ++)
        {
            mReferencePoints[loop].Target.drag = Drag;
            mReferencePoints[loop].Target.mass = Mass;
            sjs = mReferencePoints[loop].Target.gameObject.GetComponents<SpringJoint>();
            if(sjs != null)
            {
                for (int innerLoop = 0; innerLoop < sjs.Length; innerLoop ++)
                {
                    sjs[innerLoop].damper = JDamper;
                    sjs[innerLoop].spring = JSpring;
                }
            }

        }
    }

    //本地坐标转为世界坐标
    public Vector3 O2W(Vector3 localPos)
    {
        Matrix4x4 m = transform.localToWorldMatrix;
        return m.MultiplyPoint(localPos);
    }

    //世界坐标转为本地坐标
    public Vector3 W2O(Vector3 worldPos)
    {
        Matrix4x4 m = transform.worldToLocalMatrix;
        return m.MultiplyPoint(worldPos);
    }

    /// <summary>
    /// Every body gets the same upward force, and all share Mass, so they accelerate alike and the
    /// jump lifts the body without stretching the springs.
    /// </summary>
    public void Jump(float force)
    {
        if(mMainRigidbody != null)
        {
            mMainRigidbody.AddForce(Vector3.up * force);

            for (int i = 0; i < mReferencePoints.Length; i++)
            {
                mReferencePoints[i].Target.AddForce(Vector3.up * force);
            }
        }
    }
}
