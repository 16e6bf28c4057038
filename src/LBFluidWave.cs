using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Vertex layout: 0 is the surface centre, 1..mWaveVerticeEndIndex are PrecisionCircle rings of
/// Precision surface vertices each, then one floor ring at y = 0 and the floor centre as the last
/// vertex.
/// </summary>
public class LBFluidWave : MonoBehaviour {
	#region public
	public  delegate void EventNotify(LBFluidWave sender);
	//Touch the wave, if the wave is touched, the trigger.
	public event EventNotify OnTouch = null;
	//Wave spread the speed.
	public float MoveSpeed = 5f;

	//The largest wave height distance from the center.
	public float MaxRange = 1f;
	//Wave frequency. Lower the larger the ripple pattern.
	public float Frequency = 3f;
	//Wave remains the longest time. In seconds.
	public float Duration = 1f;
	//The damping is less transmitted wave.
	public float Damping = 0.1f;
	//Wave extinction time, which depends on the damping value.
	public float DestoryDamping = 0.5f;
	// How long after the start of destruction.
	public float DestoryDelay = 6f;
	public float MaxRadius = 10f;
	//The number on the circle radius vertices.
	public int Precision = 12;
	//The intermediate circle increase. Is greater, smoother.
	public int PrecisionCircle = 15;
	//Whether debug mode.
	public bool IsDebug = false;
	//The largest coexisting wave count.
	public int MaxWaveCount = 10;
	
	//The edge level.
	public LayerMask EdgeLayerMask = -1;
	public float BaseHeight {
		set{
			mBaseHeight = value;
			mBaseHeightDirty = true;
		} 
		get{	
			return mBaseHeight;
		}
	}
	public Color Color {
		set{
			mColor = value;
			if(mMeshRender !=null){
				mMeshRender.GetComponent<Renderer>().material.color = mColor;
			}
		} 
		get{	
			return mColor;
		}
	}
	public float SmoothValue {
		set{
			mSmoothValue = value;
			if(mMeshRender !=null){
				mMeshRender.GetComponent<Renderer>().material.SetFloat("_Smooth",mSmoothValue);
			}
		} 
		get{	
			return mSmoothValue;
		}
	}
	#endregion
	#region private
	//The grid.
	protected Mesh mMesh;
	//Grid finishing machine.
	protected MeshRenderer mMeshRender;
	//Grid vertex.
	protected Vector3[] mVertices;
	//RGB:Wave height, can be used to control the colors. A:Wave index.
	protected Color[] mColors;
	protected Vector3[] mNormals;
	protected int[] mIndices;
	protected int mWaveVerticeEndIndex;
	protected Vector3 [] mRayTests;

	protected float mBaseHeight = 1f;
	protected bool mBaseHeightDirty = false;

	protected Color mColor =  new Color(0.1f,0.8f,1f,0.9f);
	protected float mSmoothValue = 5;

	protected List<LBWaveInfo> mWaves = new List<LBWaveInfo>();

    protected BoxCollider mCollider = null;

	// Use this for initialization.
	void Start () {

		// InitMeshAndMeshRender must run before InitVertices, because UpdateHeight writes into
		// mMesh.
		mBaseHeightDirty = true;
		InitMeshAndMeshRender ();
		InitVertices();
	}
	protected void InitMeshAndMeshRender(){
		mMesh =  new Mesh();
		gameObject.AddComponent<MeshFilter>().mesh = mMesh;

		mMeshRender = gameObject.AddComponent<MeshRenderer >();
		mMeshRender.GetComponent<Renderer>().material = new Material( Shader.Find("LBShader/Fluid Wave"));
		mMeshRender.GetComponent<Renderer>().material.color = this.Color;
        mMeshRender.GetComponent<Renderer>().material.SetFloat("_Smooth",this.SmoothValue);
	}
	protected void InitVertices(){
		// Surface rings, plus the floor ring, plus the two centres. With Precision 12 and
		// PrecisionCircle 15 that is 180 + 12 + 2 = 194 vertices.
		int totalVertice = Precision * PrecisionCircle + Precision + 2;

		mWaveVerticeEndIndex = Precision * PrecisionCircle;
		mVertices = new Vector3[totalVertice];
		mColors =  new Color[totalVertice];
		mNormals = new Vector3[totalVertice];
		for (int i =0 ; i<totalVertice; i++) {
			mVertices[i] = Vector3.zero;
			mColors[i] = Color.white;
			mNormals[i] = Vector3.up;
		}
		mRayTests = new Vector3[Precision];

		mBaseHeightDirty = true;
		// The order matters: the surface is built from edge rays cast at base height, and only
		// then is mRayTests overwritten by rays cast from the local origin for the floor ring.
		UpdateHeight();
		CalcEdgeRayTests(Vector3.zero);

		for (int i = 0; i<Precision; i++) {
			mVertices[mWaveVerticeEndIndex+1+i] = mRayTests[i];
			mVertices[mWaveVerticeEndIndex+1+i].y = 0;
		}
		mVertices[mVertices.Length-1] = Vector3.zero;

		//索引数组链接成网
		int totalIndex = (Precision * 3) * 4 + (PrecisionCircle-1)*  Precision*3*2;
		// Triangles: a centre fan (Precision), ring quads (2·Precision·(PrecisionCircle−1)), a
		// floor fan (Precision) and a side wall (2·Precision). With 12 and 15 that is 1152
		// indices.
		mIndices = new int[totalIndex];
		int index = 0;
		//外碗口
		for (int i =0;i<Precision;i++){
			//三个链接成一个矩阵
			mIndices[index++] = 0;  //Center
			// On the last segment the fan wraps back to vertex 1, the first vertex of ring 0.
			mIndices[index++] = i==Precision-1?   i + 2- Precision : i + 2;
			mIndices[index++] = i+1;
		}

		for (int i = 0; i<PrecisionCircle-1; i++) {
			for (int j =0;j<Precision;j ++){
				//两个三角形组合成正方形
				mIndices[index++] = 1+Precision*i + j;
				// When j is the last column, the index lands on the first vertex of the next ring,
				// which closes the ring seam.
				mIndices[index++] =  j==Precision-1 ?   Precision * i + 2 + j :  Precision + Precision * i + 2 + j;
				mIndices[index++] =  Precision + Precision * i + 1 + j;
				
				mIndices[index++] = 1+Precision*i + j;
				mIndices[index++] =  j==Precision-1 ?  Precision * i + 2 + j - Precision: Precision*i + 2 + j;
				mIndices[index++] =  j==Precision-1 ?  Precision * i + 2 + j: Precision+Precision * i + 2 + j;
			}
		}
		//中间的圆
		for (int i = 0; i<Precision;i ++){
			//三角形
			mIndices[index++] = mVertices.Length-1;//Center
			mIndices[index++] = mWaveVerticeEndIndex+1+i;
			mIndices[index++] = i==Precision-1?  mWaveVerticeEndIndex + 2 + i- Precision : mWaveVerticeEndIndex + 2 + i;
			
		}
		for (int i = 0; i<Precision;i++){
			//两个三角形成一个矩阵
			mIndices[index++] = mWaveVerticeEndIndex+1+i;
			// The side wall joins the outermost surface ring to the floor ring.
			mIndices[index++] = mWaveVerticeEndIndex+1+i-Precision;
			mIndices[index++] = i==Precision-1? mWaveVerticeEndIndex +2+i-Precision : mWaveVerticeEndIndex +2 + i;
			
			mIndices[index++] = mWaveVerticeEndIndex+1+i-Precision;
			mIndices[index++] = i==Precision-1? mWaveVerticeEndIndex +2+i-Precision-Precision : mWaveVerticeEndIndex +2+i-Precision;
			mIndices[index++] = i==Precision-1? mWaveVerticeEndIndex +2+i- Precision : mWaveVerticeEndIndex +2 + i;
		}

		mMesh.colors = mColors;
		mMesh.vertices = mVertices;
		mMesh.normals = mNormals;
		// Triangles are set after vertices so that every index already points at an existing
		// vertex.
		mMesh.triangles = mIndices;
	}
	protected void CalcEdgeRayTests(Vector3 srcPoint){
		// 6.28 approximates 2π. With Precision 12 each step is about 0.523 rad.
		float angle = 6.28f / Precision;

		//计算中心的世界坐标，以及父transform坐标
		for (int i = 0; i<Precision;i ++){
			mRayTests[i].y = srcPoint.y ;
			mRayTests[i].x = Mathf.Cos(i * angle);
			mRayTests[i].z = Mathf.Sin(i * angle);
			// Directions go through localToWorldMatrix, so the object's rotation and scale shape
			// the ring.
			mRayTests[i] =this.gameObject.transform.localToWorldMatrix.MultiplyPoint(mRayTests[i]);
		}
		//cast ray
		RaycastHit hitInfo;
		srcPoint = this.gameObject.transform.localToWorldMatrix.MultiplyPoint(srcPoint);
		for (int i = 0; i<Precision;i ++){
			// The ray stops at the first EdgeLayerMask collider within MaxRadius world units. On a
			// miss, the edge is placed MaxRadius along the direction, giving a round rim.
			if(Physics.Raycast(srcPoint,(mRayTests[i] - srcPoint),out hitInfo,this.MaxRadius,this.EdgeLayerMask.value)){
				mRayTests[i] = hitInfo.point;
			}else{
				//If we can't touch, I put to complete a circle of view
				mRayTests[i] =srcPoint +(mRayTests[i] - srcPoint).normalized* this.MaxRadius ;
			}
			// Results are stored in local space, which is the space the mesh vertices use.
			mRayTests[i] =this.gameObject.transform.worldToLocalMatrix.MultiplyPoint(mRayTests[i]);
		}
	}

	// Update is called once per frame
	void Update () {
		// Height and edges first, then wave offsets, then normals from the displaced vertices.
		UpdateHeight();
		UpdateVertices();

		UpdateWaves();
		UpdateNormals();
	}
	protected void UpdateHeight(){
		// Recasting the edges and rebuilding the rings only happens after BaseHeight or init marks
		// it dirty.
		if(mBaseHeightDirty){
			Vector3 center = new Vector3(0f,mBaseHeight,0f);
			CalcEdgeRayTests(center);
			int verticeIndex = 1;
			// This is a fraction of the edge distance, not an angle. Ring j sits at
			// (j+1)/PrecisionCircle, so the outermost ring lies exactly on the edge points.
			float circleAngle = 1f/PrecisionCircle;
			float circleIndex;
			mVertices[0] = center;
			//compute middle circle.
			for (int j = 0;j<PrecisionCircle;j ++){
				circleIndex = circleAngle * (j+1);
				for (int i = 0; i<Precision;i ++){
					mVertices[verticeIndex++] = Vector3.Lerp(center,mRayTests[i],circleIndex);
				}
			}
			mMesh.vertices = mVertices;
			mBaseHeightDirty = false;


            // The collider is what lets the OnPress raycast hit this object. It is added once and
            // resized on each rebuild.
            if(mCollider == null)
            {
                mCollider =  this.gameObject.AddComponent<BoxCollider>();
            }


            float minX = float.MaxValue;
            float minZ = float.MaxValue;
            float maxX = float.MinValue;
            float maxZ = float.MinValue;
           
            for(int i = 0;i<Precision;i ++)
            {
                minX = Mathf.Min(mRayTests[i].x, minX);
                minZ = Mathf.Min(mRayTests[i].z, minZ);
                maxX = Mathf.Max(mRayTests[i].x, maxX);
                maxZ = Mathf.Max(mRayTests[i].z, maxZ);
            }

            // Zero height gives a flat touch plane at the water level covering the edge bounds.
            mCollider.size = new Vector3(maxX-minX,0f, maxZ-minZ);
            mCollider.center = new Vector3((maxX+minX)/2,this.BaseHeight,(maxZ+minZ)/2);

        }
	}
	/// <summary>
	/// Update the vertices of the trough.
	/// </summary>
	protected void UpdateVertices(){
		// Only surface vertices move. The floor ring and floor centre keep y = 0.
		for (int i = 0; i<=mWaveVerticeEndIndex;i ++){
			mVertices[i].y = mBaseHeight;
			for (int j =0;j<mWaves.Count;j++){
				mVertices[i].y +=  CalcWaveDepth(mWaves[j],new Vector2(mVertices[i].x,mVertices[i].z));
			}
			// Clamping keeps a trough from going below the floor at y = 0.
			mVertices[i].y = Mathf.Max(0f,mVertices[i].y);
		}
		mMesh.vertices = mVertices;
	}

	protected void UpdateWaves(){
		// At most one wave is removed per frame, the highest-index expired one.
		int index = -1;

		for (int i =0;i<mWaves.Count;i ++){
			mWaves[i].Time += Time.deltaTime;
			// A negative Duration means the wave is never removed. With Duration 1 and
			// DestoryDelay 6, removal happens once Time reaches 7 s.
			if(mWaves[i].Duration >=0f && mWaves[i].Time> mWaves[i].Duration){
				if(mWaves[i].Time -  mWaves[i].Duration>=mWaves[i].DestoryDelay){
					index = i;
				}
			}
		}
		if(index !=-1){
			mWaves.RemoveAt(index);
		}
	}
	/// <summary>
	/// Recalculate the normal.
	/// </summary>
	protected void UpdateNormals(){
		//Calculated vertices normal vector之和
		mNormals[0]  =Vector3.zero;
		// Centre normal: sum of cross products with consecutive ring-0 vertices. j == Precision
		// wraps to vertex 1.
		for (int j =1;j<=Precision;j++){
			if(Precision == j){
				mNormals[0] += Vector3.Cross(mVertices[1]-mVertices[0],mVertices[j]-mVertices[0]);
			}
			else{
				mNormals[0] += Vector3.Cross(mVertices[j+1]-mVertices[0],mVertices[j]-mVertices[0]);
			}
		}
		mNormals[0].Normalize();

		// Each ring vertex sums four cross products with its next, outward, previous and inward
		// neighbours. For ring 0 the inward neighbour is the centre. For the outermost ring the
		// outward neighbour (+Precision) is the floor ring. Floor normals stay Vector3.up.
		int normalIndex = 1;
		for (int i = 0; i<PrecisionCircle;i ++){
			for (int j =0;j<Precision;j ++){
				mNormals[normalIndex] = Vector3.zero;
				if(i==0){
					if(j==Precision-1){
						mNormals[normalIndex] += Vector3.Cross(mVertices[normalIndex+1-Precision]-mVertices[normalIndex],mVertices[normalIndex+Precision]-mVertices[normalIndex]);
						mNormals[normalIndex] += Vector3.Cross(mVertices[normalIndex+Precision]-mVertices[normalIndex],mVertices[normalIndex-1]-mVertices[normalIndex]);
						mNormals[normalIndex] += Vector3.Cross(mVertices[normalIndex-1]-mVertices[normalIndex],mVertices[0]-mVertices[normalIndex]);
						mNormals[normalIndex] += Vector3.Cross(mVertices[0]-mVertices[normalIndex],mVertices[normalIndex+1-Precision]-mVertices[normalIndex]);
					}else if(j==0){
						mNormals[normalIndex] += Vector3.Cross(mVertices[normalIndex+1]-mVertices[normalIndex],mVertices[normalIndex+Precision]-mVertices[normalIndex]);
						mNormals[normalIndex] += Vector3.Cross(mVertices[normalIndex+Precision]-mVertices[normalIndex],mVertices[normalIndex+Precision-1]-mVertices[normalIndex]);
						mNormals[normalIndex] += Vector3.Cross(mVertices[normalIndex+Precision-1]-mVertices[normalIndex],mVertices[0]-mVertices[normalIndex]);
						mNormals[normalIndex] += Vector3.Cross(mVertices[0]-mVertices[normalIndex],mVertices[normalIndex+1]-mVertices[normalIndex]);
					}else{
						mNormals[normalIndex] += Vector3.Cross(mVertices[normalIndex+1]-mVertices[normalIndex],mVertices[normalIndex+Precision]-mVertices[normalIndex]);
						mNormals[normalIndex] += Vector3.Cross(mVertices[normalIndex+Precision]-mVertices[normalIndex],mVertices[normalIndex-1]-mVertices[normalIndex]);
						mNormals[normalIndex] += Vector3.Cross(mVertices[normalIndex-1]-mVertices[normalIndex],mVertices[0]-mVertices[normalIndex]);
						mNormals[normalIndex] += Vector3.Cross(mVertices[0]-mVertices[normalIndex],mVertices[normalIndex+1]-mVertices[normalIndex]);
					}
				}else{
					if(j==Precision-1){
						mNormals[normalIndex] += Vector3.Cross(mVertices[normalIndex+1-Precision]-mVertices[normalIndex],mVertices[normalIndex+Precision]-mVertices[normalIndex]);
						mNormals[normalIndex] += Vector3.Cross(mVertices[normalIndex+Precision]-mVertices[normalIndex],mVertices[normalIndex-1]-mVertices[normalIndex]);
						mNormals[normalIndex] += Vector3.Cross(mVertices[normalIndex-1]-mVertices[normalIndex],mVertices[normalIndex-Precision]-mVertices[normalIndex]);
						mNormals[normalIndex] += Vector3.Cross(mVertices[normalIndex-Precision]-mVertices[normalIndex],mVertices[normalIndex+1-Precision]-mVertices[normalIndex]);
					}else if(j==0){
						mNormals[normalIndex] += Vector3.Cross(mVertices[normalIndex+1]-mVertices[normalIndex],mVertices[normalIndex+Precision]-mVertices[normalIndex]);
						mNormals[normalIndex] += Vector3.Cross(mVertices[normalIndex+Precision]-mVertices[normalIndex],mVertices[normalIndex+Precision-1]-mVertices[normalIndex]);
						mNormals[normalIndex] += Vector3.Cross(mVertices[normalIndex+Precision-1]-mVertices[normalIndex],mVertices[normalIndex-Precision]-mVertices[normalIndex]);
						mNormals[normalIndex] += Vector3.Cross(mVertices[normalIndex-Precision]-mVertices[normalIndex],mVertices[normalIndex+1]-mVertices[normalIndex]);
					}else{
						mNormals[normalIndex] += Vector3.Cross(mVertices[normalIndex+1]-mVertices[normalIndex],mVertices[normalIndex+Precision]-mVertices[normalIndex]);
						mNormals[normalIndex] += Vector3.Cross(mVertices[normalIndex+Precision]-mVertices[normalIndex],mVertices[normalIndex-1]-mVertices[normalIndex]);
						mNormals[normalIndex] += Vector3.Cross(mVertices[normalIndex-1]-mVertices[normalIndex],mVertices[normalIndex-Precision]-mVertices[normalIndex]);
						mNormals[normalIndex] += Vector3.Cross(mVertices[normalIndex-Precision]-mVertices[normalIndex],mVertices[normalIndex+1]-mVertices[normalIndex]);
					}
				}
				// The normal is normalized per vertex before normalIndex advances. The
				// unnormalized cross products weight each face by its area.
				mNormals[normalIndex].Normalize();
				normalIndex +=1;
			}
		}
		mMesh.normals = mNormals;
		//I wrote a piece of code to check the normal vector will not be wrong
		if(IsDebug){
			for (int i = 0; i<mNormals.Length;i++){
				Debug.DrawLine(transform.localToWorldMatrix.MultiplyPoint(mVertices[i]),
				               transform.localToWorldMatrix.MultiplyPoint(mVertices[i] + mNormals[i]),
				               Color.red);
			}
			Debug.Log("Wave Count: "+ mWaves.Count);
		}
	}
	/// <summary>
	/// Calculate the impact on the depth of the plane.
	/// </summary>
	/// <returns>The wave depth.</returns>
	/// <param name="waveSource">The wave.</param>
	/// <param name="point">Point.</param>
	protected float CalcWaveDepth(LBWaveInfo waveSource,Vector2 point){
		float distance ,time,depth;
		distance =  (point -waveSource.Position).magnitude;
		// MoveSpeed divides the distance, so it must be non-zero.
		time = distance/ waveSource.MoveSpeed;
		//If the time, then propagation did not reach.
		time =  waveSource.Time -time;
		//Note: time does not mean that time has elapsed, to be negative.
		time = Mathf.Max(time,0f);

		//不同的参数算法，这就是一个成成的浪啊。然后算出加权的深度
		float range;
		// A negative Duration skips the time fade, so only the distance damping applies.
		if(waveSource.Duration >=0f && time> waveSource.Duration ){
			range = waveSource.MaxRange- (time - waveSource.Duration)*waveSource.DestoryDamping;
		}else{
			range =  waveSource.MaxRange;
		}
		range -= waveSource.Damping*distance;
		range = Mathf.Max(0f,range);
		// With MaxRange 1, Damping 0.1, Duration 1, DestoryDamping 0.5, Frequency 3, distance 2
		// and local time 1.5: range = 1 − 0.25 − 0.2 = 0.55, and depth = 0.55·sin(4.5) ≈ −0.54.
		depth = range*Mathf.Sin(time * waveSource.Frequency);
		return depth;
	}
	/// <summary>
	/// Add the wave of the specified position in the local coordinates.
	/// </summary>
	/// <param name="pos">X:X Y:Z coordinates value.</param>
	public void AddWaveInLocalPosition(Vector2 pos){
		AddWaveInLocalPosition(pos,this.MoveSpeed,this.MaxRange,this.Frequency,this.Damping,this.Duration,
		                       this.DestoryDamping,this.DestoryDelay);
	}
	/// <summary>
	/// Adds the wave to the specified coordinates.
	/// </summary>
	/// <param name="pos">The x,z coordinates.</param>
	/// <param name="moveSpeed">Spread speed.</param>
	/// <param name="maxRange">The depth of the ups and downs.</param>
	/// <param name="frequency">The jitter frequency.</param>
	/// <param name="damping">The damper is greater than the slower attenuation.</param>
	/// <param name="duration">Maintain the total duration will be destoyed.</param>
	/// <param name="destoryDamping">Losing ripple destruction.</param>
	/// <param name="destoryDelay">After losing the collapse of the start.</param>
	public void AddWaveInLocalPosition(Vector2 pos,
	                              float moveSpeed,
	                              float maxRange,
	                              float frequency,
	                              float damping = 0.1f,
	                              float duration = -1f,
	                              float destoryDamping =0.1f,
	                              float destoryDelay =5f
	                              ){
		// Once MaxWaveCount waves exist, new ones are dropped without notice.
		if(MaxWaveCount <= mWaves.Count){
			return;	
		}

		LBWaveInfo aw = new LBWaveInfo();
		aw.Time = 0f;
		aw.MoveSpeed = moveSpeed;
		aw.MaxRange = maxRange;
		aw.Frequency = frequency;
		aw.Position = pos;
		aw.Duration = duration;
		aw.Damping = damping;
		aw.DestoryDamping = destoryDamping;
		aw.DestoryDelay = destoryDelay;
		mWaves.Add(aw);
	}
	/// <summary>
	/// Add the ripple to the specified point in the world coordinates.
	/// </summary>
	/// <param name="pos">world coordinates.</param>
	public void AddWaveInWorldPosition(Vector3 pos){
		AddWaveInWorldPosition(pos,this.MoveSpeed,this.MaxRange,this.Frequency,this.Damping,this.Duration,
		                       this.DestoryDamping,this.DestoryDelay);
	}
	/// <summary>
	/// Adds the ripple to the specified point in the world coordinates.
	/// </summary>
	/// <param name="pos">world coordinates.</param>
	/// <param name="moveSpeed">Spread speed.</param>
	/// <param name="maxRange">The depth of the ups and downs.</param>
	/// <param name="frequency">The jitter frequency.</param>
	/// <param name="damping">Absorption.The damper is greater than the slower attenuation.</param>
	/// <param name="duration">Maintain the total duration will be destoyed.</param>
	/// <param name="destoryDamping">Losing ripple destruction.</param>
	/// <param name="destoryDelay">After losing the collapse of the start.</param>
	public void AddWaveInWorldPosition(Vector3 pos,
	                                   float moveSpeed,
	                                   float maxRange,
	                                   float frequency,
	                                   float damping = 0.1f,
	                                   float duration = -1f,
	                                   float destoryDamping =0.1f,
	                                   float destoryDelay =5f
	                                   ){
		// The y of the local point is discarded. The wave lives in the x,z plane.
		Vector3 point = transform.worldToLocalMatrix.MultiplyPoint(pos);
		AddWaveInLocalPosition(new Vector2(point.x,point.z),moveSpeed,maxRange,frequency,damping,duration,destoryDamping,destoryDelay);
	}
	/// <summary>
	/// On press event function. 
	/// </summary>
	/// <param name="isPressed"></param>
	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			//触摸了
			//1.射线
			//2.碰撞
			//3.加水花
			RaycastHit hitInfo;
			// The NGUI touch position is projected through Camera.main. This is a raycast on all
			// layers, so anything nearer than this object blocks the ripple.
			Ray myRay = Camera.main.ScreenPointToRay(UICamera.currentTouch.pos);
			if (Physics.Raycast(myRay, out hitInfo))
			{ 
				if (hitInfo.transform.gameObject == this.gameObject)
				{
					AddWaveInWorldPosition(hitInfo.point);
					// OnTouch fires even when the wave count cap dropped the new wave.
					if(OnTouch !=null){
					    OnTouch(this);
					}
				}
			}
		}
	}
	void OnDragStart()
	{
	}
	void OnDrag(Vector2 delta)
	{
	}
	void OnDragEnd()
	{
	}
	#endregion
}
