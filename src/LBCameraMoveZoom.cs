/*
 * Moves a camera over a flat ground plane at GroundHeight with touch input: one finger pans and
 * two fingers pinch-zoom along the view direction. Touch handlers never move the camera directly.
 * They edit mDestPosition, and CameraMoving eases transform.position toward it each frame. Several
 * methods briefly place the camera at mDestPosition so their raycasts see the view it is heading
 * to, then put it back. A touch that begins on a UI element or on an ObstacleLayer object blocks
 * all gestures until every finger lifts. Pause stops both input and easing.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class LBCameraMoveZoom : MonoBehaviour
{
    /// <summary>
    /// 地面高度
    /// </summary>
    public float GroundHeight = 0;
    /// <summary>
    /// 平移比率
    /// </summary>
    public float MoveRatio = -1.0f;
    /// <summary>
    /// 缩放比率
    /// </summary>
    public float ZoomInRatio = 1.0f;
    /// <summary>
    /// 平滑系数
    /// </summary>
    public float MoveSmoothness = 1.0f;
    /// <summary>
    /// 相机距地面最小距离
    /// </summary>
    public float MinCameraDis = 10;
    /// <summary>
    /// 相机距地面最大距离
    /// </summary>
    public float MaxCameraDis = 50;
    /// <summary>
    /// 地面可活动区域
    /// </summary>
    public Vector2[] GroundRegionPolys = new Vector2[0];
    /// <summary>
    /// 可否拖拽地图
    /// </summary>
    public bool CanMove = true;
    /// <summary>
    /// 可否缩放地图
    /// </summary>
    public bool CanZoom = true;
    /// <summary>
    /// UI层是否为障碍
    /// </summary>
    public bool IsUiObstacle = true;
    /// <summary>
    /// 作为拖拽障碍的层
    /// </summary>
    public LayerMask ObstacleLayer;

    #region event機制
    /// <summary>
    /// 缩放事件
    /// </summary>
    public event EventZoomInOut OnZoom = null;
    /// <summary>
    /// 事件聲明
    /// </summary>
    /// <param name="sender">sender</param>
    public delegate void EventZoomInOut(LBCameraMoveZoom sender, float disOfCameraToGround);
    #endregion
    
    // 刚体地面（用于判断触点落在地面的位置）
    protected Plane mGroundPlane;

    // 相机位置目标
    protected Vector3 mDestPosition;
    // 最后一次的触控点
    protected Vector2 mLastScreenPos;
    // 最后一次触控点落在地面的点
    protected Vector3 mLastHitGroundPos;
    // 两触控点距离
    protected float m2PointDistance;
    // 表示触控点位于障碍物上
    protected bool mIsObstacleTouched;
    // 鼠标位置
    protected Vector3 mLastMousePosition = Vector3.zero;

    // 相机高度
    protected float mSimulateDis;
    // 暂停
    protected bool mPause;

    void Start()
    {
        mPause = false;
        // 初始化地面
        mGroundPlane = new Plane(Vector3.up, new Vector3(0, GroundHeight, 0));
        // 初始化相机位置
        mDestPosition = transform.position;
        mLastScreenPos = Vector2.zero;
        m2PointDistance = 0;
        mIsObstacleTouched = false;
        // Clamps the starting destination to MinCameraDis–MaxCameraDis along the view ray. The
        // camera then eases there instead of jumping. mGroundPlane must already exist, because the
        // clamp raycasts against it.
        mDestPosition = ClampCameraDis(mDestPosition, transform.forward, MinCameraDis, MaxCameraDis);
    }

    void Update()
    {
        // While paused, easing stops too, so a camera partway through a Lerp freezes where it is.
        if (mPause)
        {
            return;
        }

        ProcessTouch();
        CameraMoving();
    }

    /// <summary>
    /// 处理触摸事件
    /// </summary>
    protected void ProcessTouch()
    {
        // 判断触控点落在障碍物上
        if (mIsObstacleTouched)
        {
            // The obstacle flag lasts for the whole gesture. It clears only when no finger is
            // active, so a finger added later cannot start a pan or zoom.
            if (Input.touchCount == 0)
            {
                mIsObstacleTouched = false;
            }
            else
            {
                // Returns while any finger is still active. The flag clears only after every touch
                // has Ended or been Canceled.
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (((Input.touches[i].phase != TouchPhase.Ended) && (Input.touches[i].phase != TouchPhase.Canceled)))
                    {
                        return;
                    }
                }

                mIsObstacleTouched = false;
            }
        }
        else
        {
            bool firsttouch = false;
            Vector3 touchpos = Vector3.zero;
            // 获取第一次的触控点
            if (Input.touchCount > 0)
            {
                // Only a Began phase on touch index 0 runs the obstacle test. A second finger
                // landing on an obstacle is not checked.
                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    firsttouch = true;
                    touchpos = Input.touches[0].position;
                }
            }

            if (firsttouch)
            {
                if (IsUiObstacle)
                {
                    // Any physics hit from the UI camera counts as an obstacle, whatever its
                    // layer.
                    Ray ighray = UICamera.mainCamera.ScreenPointToRay(touchpos);
                    mIsObstacleTouched = Physics.Raycast(ighray);
                }

                if (!mIsObstacleTouched)
                {
                    //碰撞层
                    Ray ray = GetComponent<Camera>().ScreenPointToRay(touchpos);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit))
                    {
                        //忽略碰撞层
                        mIsObstacleTouched = (1 << hit.transform.gameObject.layer & ObstacleLayer.value) > (0);
                    }
                    else
                    {
                        mIsObstacleTouched = false;
                    }
                }
            }
        }

        // 触摸落在障碍物上，退出
        if (mIsObstacleTouched)
        {
            return;
        }

        // 手指触摸
        if (Input.touchCount == 2)
        {
            Touch firstTouch = Input.touches[0];
            Touch secondTouch = Input.touches[1];
            bool firstfinished = (firstTouch.phase == TouchPhase.Ended) || firstTouch.phase == TouchPhase.Canceled;
            bool secondfinished = (secondTouch.phase == TouchPhase.Ended) || secondTouch.phase == TouchPhase.Canceled;
            // When one finger lifts, the remaining finger's position becomes mLastScreenPos. The
            // next single-finger Moved frame then pans from there without a jump.
            if (firstfinished || secondfinished)
            {
                OnDoubleTouchEnd(firstfinished ? secondTouch.position : firstTouch.position, 0);
                return;
            }

            if ((firstTouch.phase == TouchPhase.Began) || (secondTouch.phase == TouchPhase.Began))
            {
                // Positions are divided by screen size so the pinch distance does not depend on
                // resolution. Fingers at opposite corners give √2 ≈ 1.414.
                Vector2 first = new Vector2(firstTouch.position.x / Screen.width, firstTouch.position.y / Screen.height);
                Vector2 second = new Vector2(secondTouch.position.x / Screen.width, secondTouch.position.y / Screen.height);
                // The focus is the midpoint in pixels. Began is checked before Moved, so a new
                // finger resets the baseline distance instead of zooming.
                OnDoubleTouchBegin((firstTouch.position + secondTouch.position) / 2, (first - second).magnitude);
                return;
            }

            if ((firstTouch.phase == TouchPhase.Moved) || (secondTouch.phase == TouchPhase.Moved))
            {
                Vector2 first = new Vector2(firstTouch.position.x / Screen.width, firstTouch.position.y / Screen.height);
                Vector2 second = new Vector2(secondTouch.position.x / Screen.width, secondTouch.position.y / Screen.height);
                OnDoubleMoving((first - second).magnitude);
            }

            return;
        }

        // 单点触摸
        if (Input.touchCount == 1)
        {
            // A Stationary phase calls no handler.
            Touch touchpt = Input.touches[0];
            if (touchpt.phase == TouchPhase.Moved)
            {
                OnSingleMoving(touchpt.position);
            }
            else if (touchpt.phase == TouchPhase.Began)
            {
                OnSingleTouchBegin(touchpt.position);
            }
            else if ((touchpt.phase == TouchPhase.Ended) || (touchpt.phase == TouchPhase.Canceled))
            {
                OnSingleTouchEnd(touchpt.position);
            }
        }
    }

    /// <summary>
    /// 限制地图移动，使其不离开可移动区域
    /// </summary>
    protected void LimitMoving()
    {
        // 临时更改相机的目的地到当前相机的位置，用于获取屏幕中心落在地面的点
        Vector3 curPos;
        Vector3 bak = GetComponent<Camera>().transform.position;
        // Moving the camera to the destination makes the viewport-center ray start from where the
        // camera is heading. Rotation is unchanged.
        GetComponent<Camera>().transform.position = mDestPosition;

        // 获取地板上的屏幕中心点并转换为xz平面
        CalcHitGroundPointByViewPoint(new Vector2(0.5f, 0.5f), out curPos);
        Vector2 v2ScreenCenter = new Vector2(curPos.x, curPos.z);
        // If the ground point at screen center leaves GroundRegionPolys, the destination shifts by
        // the gap to the nearest edge point. For example, a center at (12,0,5) with an edge point
        // at (10,0,5) shifts the destination by (-2,0,0), putting the center on the boundary.
        if (!WJUtils.IsPointInPoly(v2ScreenCenter, GroundRegionPolys))
        {
            mDestPosition += FixedPointToGroundRegionEdge(curPos) - curPos;
        }

        // Restores the real position before anything renders, so only mDestPosition changes.
        GetComponent<Camera>().transform.position = bak;
    }

    /// <summary>
    /// 限制相机位置在一定范围内
    /// </summary>
    /// <returns>位置</returns>
    /// <param name="curPos">目前位置</param>
    /// <param name="lookat">相机看向的方向</param>
    /// <param name="minDis">最小距离</param>
    /// <param name="maxDis">最大距离</param>
    protected Vector3 ClampCameraDis(Vector3 curPos, Vector3 lookat, float minDis, float maxDis)
    {
        float dis;
        // dis is the distance along the view direction to the ground. Moving along that ray
        // changes dis one-for-one.
        if (curPos.y > GroundHeight)
        {
            Ray camray = new Ray(curPos, lookat);
            mGroundPlane.Raycast(camray, out dis);
            if (dis > maxDis)
            {
                // With dis = 60 and maxDis = 50, the camera steps 10 units forward and ends 50
                // from the ground.
                curPos = camray.GetPoint(dis - maxDis);
            }
            else if (dis < minDis)
            {
                // With dis = 4 and minDis = 10, GetPoint(-6) steps 6 units back and ends 10 from
                // the ground.
                curPos = camray.GetPoint(dis - minDis);
            }
        }
        else
        {
            // 当照到背面的时候，强制让其镜头向速度方向移动，提高处理速度
            Ray camray = new Ray(curPos, -lookat);
            mGroundPlane.Raycast(camray, out dis);
            // The ray is reversed toward the plane. Going minDis past the hit places the result on
            // the other side of the plane, minDis from it along the view axis.
            curPos = camray.GetPoint(minDis + dis);
        }

        return curPos;
    }

    /// <summary>
    /// 相机移动
    /// </summary>
    protected void CameraMoving()
    {
        // 根据各条件限制，使相机能够平滑增长到目的地
        if (transform.position != mDestPosition)
        {
            if (MoveSmoothness > 0)
            {
                // t = deltaTime × MoveSmoothness, so each frame covers a fraction of the remaining
                // gap. With smoothness 1 at 60 fps that is about 1.7%. Lerp clamps t to 1, so
                // large values snap.
                transform.position = Vector3.Lerp(transform.position, mDestPosition, Time.deltaTime * MoveSmoothness);
            }
            else
            {
                transform.position = mDestPosition;
            }
        }
    }

    /// <summary>
    /// 根据视口坐标获得触控点落在地面的位置
    /// </summary>
    /// <returns>在地面的位置</returns>
    /// <param name="viewPoint">视口坐标</param>
    /// <param name="v3">V3.</param>
    protected bool CalcHitGroundPointByViewPoint(Vector2 viewPoint, out Vector3 v3)
    {
        // v3 stays zero and the method returns false when the ray does not meet the plane, for
        // example when the ray is parallel to it.
        v3 = Vector3.zero;
        Ray ray = GetComponent<Camera>().ViewportPointToRay(viewPoint);
        float dis;
        if (mGroundPlane.Raycast(ray, out dis))
        {
            v3 = ray.GetPoint(dis);
            return true;
        }

        return false;
    }

    /// <summary>
    /// 根据触控点屏幕坐标获得触控点落在地面的位置
    /// </summary>
    /// <returns>在地面的位置</returns>
    /// <param name="screenPoint">屏幕坐标</param>
    /// <param name="v3">V3.</param>
    protected bool CalcHitGroundPointByScreenPos(Vector2 screenPoint, out Vector3 v3)
    {
        v3 = Vector3.zero;
        Ray ray = GetComponent<Camera>().ScreenPointToRay(screenPoint);
        float dis;
        if (mGroundPlane.Raycast(ray, out dis))
        {
            v3 = ray.GetPoint(dis);
            return true;
        }

        return false;
    }

    /// <summary>
    /// 求点在地面范围边沿的对应点
    /// </summary>
    /// <returns>点在边沿的对应点</returns>
    /// <param name="groundPoint">地面点</param>
    protected Vector3 FixedPointToGroundRegionEdge(Vector3 groundPoint)
    {
        const float kInfiniteDis = float.MaxValue;
        Vector2 touchPoint = new Vector2(groundPoint.x, groundPoint.z);
        float tempdis = kInfiniteDis;
        Vector2 tempClosestPoint;
        float tempMinDis;
        // j starts at the last vertex and then trails i, so the closing edge from the last vertex
        // to the first is included. With an empty array the loop does not run and the input comes
        // back unchanged.
        for (int i = 0, j = GroundRegionPolys.Length - 1; i < GroundRegionPolys.Length; j = i++)
        {
            WJUtils.ClosestPointOnLine(GroundRegionPolys[i], GroundRegionPolys[j], touchPoint, out tempClosestPoint, out tempMinDis);
            if (tempMinDis < tempdis)
            {
                // Keeps the nearest candidate over all edges. The result is moved onto the ground
                // height.
                groundPoint = new Vector3(tempClosestPoint.x, GroundHeight, tempClosestPoint.y);
                tempdis = tempMinDis;
            }
        }

        return groundPoint;
    }

    /// <summary>
    /// 一个点触摸开始
    /// </summary>
    /// <param name="posInScreen">触摸位置</param>
    protected void OnSingleTouchBegin(Vector2 posInScreen)
    {
        mLastScreenPos = posInScreen;
    }

    /// <summary>
    /// 一个点触摸平移
    /// </summary>
    /// <param name="posInScreen">触摸位置</param>
    protected void OnSingleMoving(Vector2 posInScreen)
    {
        if (!CanMove)
        {
            return;
        }

        Vector3 curPos;
        Vector3 lastPos;
        // Both ground points come from the current transform, not the destination. If either ray
        // misses, nothing changes, and mLastScreenPos keeps its old value.
        if (CalcHitGroundPointByScreenPos(mLastScreenPos, out lastPos) && CalcHitGroundPointByScreenPos(posInScreen, out curPos))
        {
            // With the default MoveRatio of -1, the camera moves opposite to the finger so the map
            // follows it. Dragging the ground point from (0,0,0) to (2,0,0) shifts the destination
            // by (-2,0,0).
            mDestPosition += (curPos - lastPos) * MoveRatio;
            mLastScreenPos = posInScreen;
            LimitMoving();
        }
    }

    /// <summary>
    /// 一个点触摸结束
    /// </summary>
    /// <param name="posInScreen">触摸位置</param>
    protected void OnSingleTouchEnd(Vector2 posInScreen)
    {
    }

    /// <summary>
    /// 两点触摸开始
    /// </summary>
    /// <param name="focusInScreen">触摸开始位置</param>
    /// <param name="d">d.</param>
    protected void OnDoubleTouchBegin(Vector2 focusInScreen, float d)
    {
        // Records the ground point under the pinch midpoint as the anchor to keep fixed while
        // zooming.
        CalcHitGroundPointByScreenPos(focusInScreen, out mLastHitGroundPos);
        mLastScreenPos = focusInScreen;
        m2PointDistance = d;
    }

    /// <summary>
    /// 两点触摸移动
    /// </summary>
    protected void OnDoubleMoving(float d)
    {
        if (!CanZoom)
        {
            return;
        }

        // Spreading the fingers raises d and moves forward, which zooms in. Going from 0.3 to 0.4
        // with ZoomInRatio 1 advances 0.1 world units.
        mDestPosition += transform.forward * (d - m2PointDistance) * ZoomInRatio;

        mDestPosition = ClampCameraDis(mDestPosition, transform.forward, MinCameraDis, MaxCameraDis);

        // 临时更改相机的目的地到当前相机的位置，用于获取屏幕中心落在地面的点
        Vector3 bak = GetComponent<Camera>().transform.position;
        // From the new destination, this finds which ground point now lies under the gesture's
        // starting midpoint. mLastScreenPos is not updated while moving.
        GetComponent<Camera>().transform.position = mDestPosition;
        Vector3 curPos;
        CalcHitGroundPointByScreenPos(mLastScreenPos, out curPos);
        GetComponent<Camera>().transform.position = bak;
        if (OnZoom != null)
        {
            // Both ground points lie on the plane, so the later shift is horizontal and leaves
            // this reported distance unchanged.
            OnZoom(this, CalcDistanceOfPointToGround(mDestPosition));
        }

        // Slides the destination so the anchored ground point stays under the pinch focus. The
        // zoom therefore centers on the fingers.
        mDestPosition += mLastHitGroundPos - curPos;

        // The baseline advances every frame, so each step applies only the change since the last
        // one.
        m2PointDistance = d;
    }

    /// <summary>
    /// 两点触摸结束
    /// </summary>
    /// <param name="focusInScreen">两个触摸的中间位置</param>
    /// <param name="d">两个触摸的距离</param>
    protected void OnDoubleTouchEnd(Vector2 focusInScreen, float d)
    {
        mLastScreenPos = focusInScreen;
    }

    /// <summary>
    /// 计算目前位置到地面的距离
    /// </summary>
    /// <returns>到地面的距离</returns>
    /// <param name="pos">目前位置</param>
    public float CalcDistanceOfPointToGround(Vector3 pos)
    {
        Ray ray = new Ray(pos, transform.forward);
        float dis;
        if (mGroundPlane.Raycast(ray, out dis))
        {
            return dis;
        }

        // Returns 0 when the forward ray misses the ground.
        return 0;
    }

    /// <summary>
    /// 暂停、继续控制
    /// </summary>
    public void Pause()
    {
        mPause = true;
    }

    public void Play(bool needSavePos = true)
    {
        mPause = false;
        // Touches still down at resume count as obstacles and are ignored until all lift. With no
        // touches, the flag clears on the next frame.
        mIsObstacleTouched = true;
        if (needSavePos)
        {
            // Drops any pending destination so the camera stays where it currently is, including
            // any external moves made while paused.
            SavePosition();
        }
    }

    public void SavePosition()
    {
        mDestPosition = transform.position;
    }

    public void FixPositionToDest()
    {
        // Skips the easing and places the camera at the destination at once.
        transform.position = mDestPosition;
    }

    /// <summary>
    /// 保持一个目标在相机视口内
    /// </summary>
    /// <param name="targetPosInWorld">目标世界坐标</param>
    /// <param name="minvpX">最小X偏移</param>
    /// <param name="minvpY">最小Y偏移</param>
    /// <param name="maxvpX">最大X偏移</param>
    /// <param name="maxvpY">最大Y偏移</param>
    public void LimitTargetInViewPortRegion(Vector3 targetPosInWorld, float minvpX = 0.1f, float minvpY = 0.1f, float maxvpX = 0.9f, float maxvpY = 0.9f)
    {
        LimitTargetInViewPortRegion(targetPosInWorld, new Vector2(minvpX, minvpY), new Vector2(maxvpX, maxvpY));
    }

    /// <summary>
    /// 保持一个目标在相机视口内
    /// </summary>
    /// <param name="targetPosInWorld">目标世界坐标</param>
    /// <param name="screenMinViewPort">视口最小范围</param>
    /// <param name="screenMaxViewPort">视口最大范围</param>
    public void LimitTargetInViewPortRegion(Vector3 targetPosInWorld, Vector2 screenMinViewPort, Vector2 screenMaxViewPort)
    {
        // 临时更改相机的目的地到当前相机的位置，用于获取屏幕中心落在地面的点
        Vector3 bak;
        bak = transform.position;
        transform.position = mDestPosition;
        float fdis;
        // Projects the target onto the ground along the line from the destination camera. A raised
        // target is handled as the ground point behind it in view.
        Ray ray = new Ray(transform.position, (targetPosInWorld - transform.position).normalized);
        mGroundPlane.Raycast(ray, out fdis);
        targetPosInWorld = ray.GetPoint(fdis);

        Vector2 currentTargetInViewPort = GetComponent<Camera>().WorldToViewportPoint(targetPosInWorld);
        // For example, a target at viewport (0.95, 0.5) with the defaults clamps to (0.9, 0.5). A
        // target already inside the region causes no move.
        Vector2 inRegionNextTargetInViewPort = new Vector2(Mathf.Clamp(currentTargetInViewPort.x, screenMinViewPort.x, screenMaxViewPort.x),
            Mathf.Clamp(currentTargetInViewPort.y, screenMinViewPort.y, screenMaxViewPort.y));
        if (currentTargetInViewPort != inRegionNextTargetInViewPort)
        {
            // 获取地板上的屏幕中心点并转换为xz平面
            Vector3 curPos;
            CalcHitGroundPointByViewPoint(inRegionNextTargetInViewPort, out curPos);
            // Shifts the destination so the target's ground point appears at the clamped viewport
            // position.
            mDestPosition += targetPosInWorld - curPos;
        }

        transform.position = bak;

        // The region limit runs after the shift and can move the destination again.
        LimitMoving();
    }

    /// <summary>
    /// 移动到目标
    /// </summary>
    /// <param name="targetPosInWorld">世界坐标</param>
    public void MoveToTarget(Vector3 targetPosInWorld)
    {
        MoveToTarget(targetPosInWorld, new Vector2(.5f, .5f));
    }

    /// <summary>
    /// 移动到目标
    /// </summary>
    /// <param name="targetPosInWorld">目标在世界的位置</param>
    /// <param name="ancInViewPort">在视口中的锚点</param>
    public void MoveToTarget(Vector3 targetPosInWorld, Vector2 ancInViewPort)
    {
        // 临时更改相机的目的地到当前相机的位置，用于获取屏幕中心落在地面的点
        Vector3 bak;
        bak = transform.position;
        transform.position = mDestPosition;
        // 获取地板上的屏幕中心点并转换为xz平面
        Vector3 curPos;
        CalcHitGroundPointByViewPoint(ancInViewPort, out curPos);
        // Shifts the destination so the ground point under the anchor lands on the target. The
        // anchor defaults to the viewport center.
        mDestPosition += targetPosInWorld - curPos;
        transform.position = bak;

        LimitMoving();
    }

    /// <summary>
    /// 设置相机距离地面的直线距离
    /// </summary>
    /// <param name="d">直线距离</param>
    public void SetCameraDisToGround(float d)
    {
        //方向归一
        Ray ray = new Ray(transform.position, transform.forward);
        float dis0;

        // Measured from the current transform, not from mDestPosition.
        mGroundPlane.Raycast(ray, out dis0);
        //clamp
        d = Mathf.Clamp(d, MinCameraDis, MaxCameraDis);

        // Steps back d units along the view ray from its ground hit. For example, a request of 80
        // with MaxCameraDis 50 places the destination 50 from that point.
        mDestPosition = ray.GetPoint(dis0) - transform.forward * d;
    }
}
