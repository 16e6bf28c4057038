/*
 * Lets a touch drag a rigidbody by pulling a point on it toward the finger with a spring-like
 * force on every physics step while the drag lasts. On press, the touch that owns the drag is
 * recorded and the body's drag, angular drag, gravity and optionally collider material are saved
 * and replaced. The press also works out the grab point and how deep along the finger's ray it
 * should be held. Drag notifications only update the stored screen position, and FixedUpdate turns
 * that position into a world target and applies the force. Release or RemoveFoucs restores the
 * saved body settings and frees the touch.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class LBDragRigidBody : MonoBehaviour {
	/// <summary>
	/// 刚体拖拽响应
	/// </summary>
	/// <param name="sender">sender.</param>
	public delegate void EventDragRigidBody( LBDragRigidBody sender );
	/// <summary>
	/// 开始拖拽事件.
	/// </summary>
	public event EventDragRigidBody OnTouchBegin = null;
	/// <summary>
	/// 结束拖拽事件.
	/// </summary>
	public event EventDragRigidBody OnTouchEnd = null;
	/// <summary>
	/// 拖拽过程中的位置更改事件.
	/// </summary>
	public event EventDragRigidBody OnMoving = null;
	/// <summary>
	/// 正在拖拽
	/// </summary>
	public event EventDragRigidBody OnDragging = null;
	/// <summary>
	/// 刚体阻尼，用来给与最大速度的限制
	/// </summary>
	/// <remarks>
	/// 当速度与刚体阻尼平衡时，物体会处于匀速运动
	/// </remarks>
	public float Drag = 10.0f;
	/// <summary>
	/// 刚体旋转阻尼，用来限制旋转速度.
	/// Rigidbody.angularDrag.
	/// </summary>
	public float AngularDrag = 3.0f;
	/// <summary>
	/// 是否受到重力影响.
	/// Rigidbody.useGravity.
	/// </summary>
	public bool UseGravity = false;
	/// <summary>
	/// 是否力作用于刚体的中心，如果设置为false，作用点就是手指与刚体的碰撞点.
	/// </summary>
	public bool IsCenter = true;
	/// <summary>
	/// 如果是作用于刚体的中心，是否作用于刚体的物体中心，否则就是transform.position.
	/// 需要配合IsCenter使用
	/// </summary>
	public bool IsMassCenter = true;
	/// <summary>
	/// 受力的大小，原理是胡克系数.
	/// </summary>
	public float Spring = 1.0f;
	/// <summary>
	/// 最小阻尼范围半径.
	/// </summary>
	public float AngularLimitRadius = 0.1f;
	/// <summary>
	/// 角阻尼，类似于Drag，限制速度但是力只作用于旋转，而不作用于刚体的移动速度.
	/// </summary>
	public float AngularDamping = 15.0f;
	/// <summary>
	/// 是否当手指非常接近刚体质心的时候，需要给与一定的阻尼，来达到平衡，可作用于自旋类型的刚体.
	/// </summary>
	public bool OpenAngularLimit = false;
	/// <summary>
	/// 拖拽标签.
	/// </summary>
	public int Tag = 0;
	/// <summary>
	/// 选中时的缩放比例，在拖拽的过程中起作用.
	/// </summary>
	public Vector3 MoveScale = Vector3.one;
	/// <summary>
	/// 拖拽时的拉近距离.
	/// </summary>
	public float ApproachDistance = 0.0f;
	/// <summary>
	/// 受力的计算方式,在某些特殊情况下需要设置为Force,旧的刚体的Mass会有影响.
	/// </summary>
	public ForceMode DragForceMode = ForceMode.Impulse;
	/// <summary>
	/// 是否开启抗抖动，给刚体赋予摩擦力为0的PhsicMaterial.
	/// </summary>
	public bool IsOpenAntiShake = false;

	/// <summary>
	/// 保存刚体PhysicsMaterial对象.
	/// </summary>
	private static PhysicMaterial mAntiShakeMaterial = null;
	/// <summary>
	/// 刚体阻力旧值.
	/// </summary>
	protected float mOldDrag = 0.0f;
	/// <summary>
	/// 重力旧值.
	/// </summary>
	protected bool mOldUseGravity = false;
	/// <summary>
	/// 旋转阻尼旧值.
	/// </summary>
	protected float mOldAngularDrag = 0.0f;
	/// <summary>
	/// 保存刚体PhysicsMaterial对象.
	/// </summary>
	protected PhysicMaterial mOldPhysicMaterial = null;
	/// <summary>
	/// 手势ID.
	/// </summary>
	protected int mCurrentTouchID = int.MinValue;
	/// <summary>
	/// 是否抓取.
	/// </summary>
	protected bool mIsDragging = false;
	/// <summary>
	/// 力作用点在刚体质心坐标系下的坐标.
	/// </summary>
	protected Vector3 mForceAnchorLocal = Vector3.zero;
	/// <summary>
	/// 期望网的相机近截面上的位置.
	/// </summary>
	protected Vector3 mTargetPointWorld = Vector3.zero;
	/// <summary>
	/// 手指在屏幕上的位置.
	/// </summary>
	protected Vector3 mCurScreenPos = Vector3.zero;
	/// <summary>
	/// 手指相对于相机近截面的位置.
	/// </summary>
	protected Vector3 mTouchPointWorld = Vector3.zero;
	/// <summary>
	/// 缩放比例.
	/// <remarks>
	/// 目标位置向量放大系数,将相机近截面的位置放大时相当于放大目标位置相对手指的位置
	/// </remarks>
	/// </summary>
	protected float mNearPlaneRatio = 1;

	// Use this for initialization
	void Awake() {
		// 创建闯方防抖动材质
		if( mAntiShakeMaterial == null ) {
			// Kept in a static field, so every instance shares one material. With Minimum combine
			// and zero values, friction and bounce against any other collider come out as zero.
			mAntiShakeMaterial = new PhysicMaterial();
			mAntiShakeMaterial.frictionCombine = PhysicMaterialCombine.Minimum;
			mAntiShakeMaterial.bounceCombine = PhysicMaterialCombine.Minimum;
			mAntiShakeMaterial.bounciness = 0.0f;
			mAntiShakeMaterial.staticFriction = 0.0f;
			mAntiShakeMaterial.dynamicFriction = 0.0f;
		}
	}

	void FixedUpdate() {
		// The target lies on the finger's current camera ray at the distance found on press. The
		// grabbed point therefore follows the finger at a fixed depth from the camera, not on a
		// fixed plane.
		if( mIsDragging ) {
			// 获得手指位置
			Ray cameraRay = Camera.main.ScreenPointToRay( mCurScreenPos );
			// 计算期望网的相机近截面上的位置
			mTargetPointWorld = Camera.main.transform.position + ( cameraRay.origin - Camera.main.transform.position ).magnitude * mNearPlaneRatio * cameraRay.direction.normalized;
			// 放大期望网的相机近截面上的位置相对于手指相对相机近截面上的位置的向量
			Vector3 tempOffset = mTargetPointWorld - mTouchPointWorld;
			// Only the target's movement away from the first touch point is scaled per world axis:
			// with MoveScale (2,1,1), a 1 unit finger move along x moves the target 2 units. The
			// force then pulls the anchor toward the target by distance × Spring × mass, so in
			// Impulse or Force mode the velocity change does not depend on mass.
			mTargetPointWorld = mTouchPointWorld + new Vector3( tempOffset.x * MoveScale.x, tempOffset.y * MoveScale.y, tempOffset.z * MoveScale.z );
			// 计算力的作用点
			Vector3 forceAnchorWorld = gameObject.transform.localToWorldMatrix.MultiplyPoint(mForceAnchorLocal);
			// 计算力的向量
			Vector3 forceDir = mTargetPointWorld - forceAnchorWorld;

			// 施加力
			GetComponent<Rigidbody>().AddForceAtPosition( forceDir * Spring * GetComponent<Rigidbody>().mass, forceAnchorWorld, DragForceMode );
			// 刚体更改，角阻尼变化
			if( OpenAngularLimit && AngularLimitRadius > forceDir.magnitude ) {
				// Removes a fraction of the spin each step while the anchor is near its target;
				// with AngularDamping 15 and a 0.02 step, 30% is removed.
				GetComponent<Rigidbody>().angularVelocity -= GetComponent<Rigidbody>().angularVelocity * Mathf.Clamp( AngularDamping * Time.deltaTime, 0, 1 );
			}

			if( OnDragging != null ) {
				OnDragging( this );
			}
		}
	}

	private void OnPress( bool isPressed )
	{
		// A touch is accepted only when no touch owns the drag or it is the owning touch, so a
		// second finger cannot take over.
		if( mCurrentTouchID == int.MinValue || mCurrentTouchID == UICamera.currentTouchID ) {
			// 存储当前手势索引
			mCurrentTouchID = UICamera.currentTouchID;
			// 开始拖拽
			if(isPressed) {
				// Saving must come first, because ReadRigidbodyState overwrites the same
				// properties with the drag settings.
				SaveRigidbodyState();
				ReadRigidbodyState();
				mIsDragging = true;
				// 存储屏幕手势位置
				mCurScreenPos = UICamera.currentTouch.pos;
				// 手势位置在相机近截面的深度就是相机近截面的位置
				mCurScreenPos.z = Camera.main.nearClipPlane;
				RaycastHit hit;
				if( WJUtils.IsScreenPointHitGameObject( mCurScreenPos, gameObject, Camera.main, out hit, false ) ) {
					// 赋值目标位置
					if( IsCenter ) {
						// The anchor is the centre of mass, the transform origin, or the exact hit
						// point when IsCenter is false.
						mTargetPointWorld = IsMassCenter ? GetComponent<Rigidbody>().worldCenterOfMass : transform.position;
					} else {
						mTargetPointWorld = hit.point;
					}
					// 缩放比例 = 作用缩放位置相对相机近截面的距离 / 手势位置相对相机近截面的位置
					Ray cameraRay = Camera.main.ScreenPointToRay( mCurScreenPos );
					Vector3 offsetPos = (Camera.main.transform.position - mTargetPointWorld).normalized;
					// Distance to the target, moved ApproachDistance toward the camera, divided by
					// the distance to the ray origin. With the target 10 away, ApproachDistance 2
					// and the origin 0.3 away, the ratio is 8 / 0.3 ≈ 26.7, so the touch point
					// sits 8 units along the ray.
					mNearPlaneRatio = ( Camera.main.transform.position - ( mTargetPointWorld + offsetPos * ApproachDistance ) ).magnitude / ( Camera.main.transform.position - cameraRay.origin ).magnitude;
					// 计算力作用点在刚体临时坐标系下的位置
					mForceAnchorLocal = gameObject.transform.worldToLocalMatrix.MultiplyPoint(mTargetPointWorld);
					// 计算手指相对于相机近截面的世界坐标
					mTouchPointWorld = Camera.main.transform.position + ( cameraRay.origin - Camera.main.transform.position ).magnitude * mNearPlaneRatio * cameraRay.direction.normalized;
				}
				// Raised on every accepted press, whether or not the hit test succeeded.
				if( OnTouchBegin != null )
				{
					OnTouchBegin( this );
				}
			} else {
				// Release gives back the saved settings and frees the touch for any finger.
				RestoreRigidbodyState();
				mCurrentTouchID = int.MinValue;
				mIsDragging = false;
				if( OnTouchEnd != null )
				{
					OnTouchEnd( this );
				}
			}
		}
	}

	private void OnDrag( Vector2 delta )
	{
		// As in OnPress, only the touch that owns the drag moves the target.
		if( mCurrentTouchID != UICamera.currentTouchID ) {
			return;
		}
		// 存储屏幕手势位置
		mCurScreenPos = UICamera.currentTouch.pos;
		// 手势位置在相机近截面的深度就是相机近截面的位置
		mCurScreenPos.z = Camera.main.nearClipPlane;
		if(OnMoving != null) {
			OnMoving(this);
		}
	}

	/// <summary>
	/// 读取刚体状态.
	/// </summary>
	protected void ReadRigidbodyState()
	{
		GetComponent<Rigidbody>().drag = Drag;
		GetComponent<Rigidbody>().angularDrag = AngularDrag;
		GetComponent<Rigidbody>().useGravity = UseGravity;
		if(IsOpenAntiShake) {
			GetComponent<Collider>().sharedMaterial = mAntiShakeMaterial;
		}
	}

	/// <summary>
	/// 存储刚体状态.
	/// </summary>
	protected void SaveRigidbodyState()
	{
		mOldDrag = GetComponent<Rigidbody>().drag;
		mOldAngularDrag = GetComponent<Rigidbody>().angularDrag;
		mOldUseGravity = GetComponent<Rigidbody>().useGravity;
		if(IsOpenAntiShake) {
			mOldPhysicMaterial = GetComponent<Collider>().sharedMaterial;
		}
	}

	protected void RestoreRigidbodyState()
	{
		GetComponent<Rigidbody>().drag = mOldDrag;
		GetComponent<Rigidbody>().angularDrag = mOldAngularDrag;
		GetComponent<Rigidbody>().useGravity = mOldUseGravity;
		if(IsOpenAntiShake) {
			GetComponent<Collider>().sharedMaterial = mOldPhysicMaterial;
		}
	}

	/// <summary>
	/// Clears UICamera's press and drag state for the owning touch and ends the drag without
	/// raising OnTouchEnd. If there is no current touch, the touch is looked up by the stored ID.
	/// </summary>
	public void RemoveFoucs()
	{
		UICamera.MouseOrTouch mot = UICamera.currentTouch;
		if( mot == null && mCurrentTouchID != int.MinValue )
		{
			mot = UICamera.GetTouch.Invoke( mCurrentTouchID , false );
		}
		if( mot != null )
		{
			mot.dragStarted = false;
			mot.pressed = null;
			mot.dragged = null;
			mot.current = null;
		}
		RestoreRigidbodyState();
		mCurrentTouchID = int.MinValue;
		mIsDragging = false;
	}
}
