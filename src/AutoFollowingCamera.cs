using UnityEngine;
using System;

[RequireComponent(typeof(Camera))]
public class AutoFollowingCamera : MonoBehaviour {

    public GameObject Target = null;                    //The target of the camera
    public Vector3 TargetOffset = Vector3.zero;         //The relative position of the target

    public float Height = 8.0f;                         //The height of the camera
    public float MinHeight = 0.0f;                      //The minimum height of the camera
    public float MaxHeight = 10.0f;                     //The maximum height of the camera

    public float Distance = 12.0f;                      //The distance of the camera
    public float MinDistance = 0.0f;                    //The minimum distance of the camera
    public float MaxDistance = 12.0f;                   //The maximum distance of the camera

    public float Angle = 0.0f;                          //The angle of the camera

    public float HeightSlideSpeed = 0.01f;              //This factor is the slide speed of the height of the camera
    public float AngleSlideLimit = 90.0f;               //This is the limit value of the camera's single moving
    public float AngleSlideSpeed = 0.125f;              //This factor is the slide speed of the angle of the camera
    public float DistanceSlideSpeed = 2.0f;             //This factor is the slide speed of the distance of the camera

    public bool OpenSmooth = true;                      //The camera open or close the smooth function
    public float SmoothFactor = 1.0f;                   //The factor of smooth

    public LayerMask BoundaryLayer = -1;                //This LayerMask is used to raycast the boundary to avoid seeing the outer background(Such as a rock or tree wall)

    public LayerMask TouchEventObstacleLayer = 0;       //This LayerMask is used to filter some touch event like UI layer(If the touchpoint's raycast hit the obstacle, this touch event would not be processed)

    public bool CanControl = true;                      //Whether or not you can control the camera (slide the screen,zoom in or out)
    public bool CameraCanMove = true;                   //Using this switch to control the movement of the camera
    public bool FixCameraAngle = true;                  //Using this switch to open the fix camera position function

    protected bool mIsObstacleTouched = false;          //Whether the touchpoint's raycast hit the obstacle

    // Single touch parameters
    protected Vector3 mLastMousePosition = Vector3.zero;
    protected float mSimulateDis = 0f;

    // 2 touch parameters
    protected Vector2 mLastScreenPos = Vector2.zero;
    protected float m2PointDistance = 0.0f;

    protected Vector3 mLastTargetPos = Vector3.zero;    // Record last target position

    protected UIRoot mUIRoot = null;

    protected bool mSingleMoved = false;
    protected float mSingleMoveX = 0f;

    void Start () {       
        mUIRoot = GameObject.Find("UI Root").GetComponent<UIRoot>();
        Reach();
    }

    /// <summary>
    /// Reach the position immediately
    /// </summary>
    public void Reach () {

        if (null == Target) return;

        // Calculte the target's real position
        Vector3 targetPos = Target.transform.localToWorldMatrix.MultiplyPoint(TargetOffset);

        if (CameraCanMove) {
            Vector3 newCameraPos =  targetPos + new Vector3(0.0f, Height, 0.0f);
            newCameraPos += Quaternion.Euler(0, Angle, 0.0f) * new Vector3(Distance, 0.0f, 0.0f);
            transform.position = newCameraPos;

            transform.LookAt(targetPos, Vector3.up);
        }
        else {

            transform.LookAt(targetPos, Vector3.up);
        }

        mLastTargetPos = targetPos;
    }

    public void ResetLastTargetPos () {
        mLastTargetPos = transform.position + transform.forward;
    }

    public float CalcDistanceTargetToBoundary () {
        return CalcDistanceTargetToBoundary(Angle);
    }

    public float CalcDistanceTargetToBoundary(float cameraAngle) {
        var minDis = float.MaxValue;

        // Calculte the target's real position
        Vector3 targetPos = Target.transform.localToWorldMatrix.MultiplyPoint(TargetOffset);

        // Calculate the direction of horizontal line
        Vector3 dir = Quaternion.Euler(0, cameraAngle, 0.0f) * new Vector3(1.0f, 0.0f, 0.0f);

        var rayhitArray = Physics.RaycastAll(targetPos, dir.normalized, float.MaxValue, BoundaryLayer.value);

        if (rayhitArray != null && rayhitArray.Length > 0) {
            for (int i = 0, icnt = rayhitArray.Length; i < icnt; i++) {
                if (rayhitArray[i].distance < minDis) {
                    minDis = rayhitArray[i].distance;
                }
            }
        }

        return minDis;
    }

    void LateUpdate () {

        if (null == Target) return;

        // Calculte the target's real position
        Vector3 targetPos = Target.transform.localToWorldMatrix.MultiplyPoint(TargetOffset);

        if (CameraCanMove) {

            Height = Mathf.Clamp(Height, MinHeight, MaxHeight);
            Distance = Mathf.Clamp(Distance, MinDistance, MaxDistance);

            // Calculate the position of the camera
            Vector3 cameraPos = targetPos + new Vector3(0.0f, Height, 0.0f);
            cameraPos += Quaternion.Euler(0, Angle, 0.0f) * new Vector3(Distance, 0.0f, 0.0f);

            // Detect the distance to the boundary
            float minDis = float.MaxValue;
            Vector3 dir = cameraPos - targetPos;
            var rayhitArray = Physics.RaycastAll(targetPos, dir.normalized, dir.magnitude, BoundaryLayer.value);
            if (rayhitArray != null && rayhitArray.Length > 0) {
                for (int i = 0, icnt = rayhitArray.Length; i < icnt; i++) {
                    if (rayhitArray[i].distance < minDis) {
                        minDis = rayhitArray[i].distance;
                        cameraPos = rayhitArray[i].point;
                    }
                }
            }

            // Update the position of the camera
            transform.position = OpenSmooth ? Vector3.Lerp(transform.position, cameraPos, Time.deltaTime * SmoothFactor) : cameraPos; 

            // Update the lookat point
            mLastTargetPos = OpenSmooth ? Vector3.Lerp(mLastTargetPos, targetPos, Time.deltaTime * SmoothFactor) : targetPos;
            transform.LookAt(mLastTargetPos, Vector3.up);
        }
        else {

            // Update the lookat point
            mLastTargetPos = OpenSmooth ? Vector3.Lerp(mLastTargetPos, targetPos, Time.deltaTime * SmoothFactor) : targetPos;
            transform.LookAt(mLastTargetPos, Vector3.up);
        }
    }

    void Update () {

        // Touch input proccess
        ProcessTouch();

        // Fix the camera angle, make it to avoid the cameraAngle direction toward the boundary
        if (FixCameraAngle && null != Target && CanControl && CameraCanMove) {
            Angle = mSingleMoved ? FixAngle(Angle, mSingleMoveX, 2) : FixAngle(Angle, 2);
        }
        mSingleMoved = false;
    }

    protected void ProcessTouch () {

        if (CanControl && CameraCanMove) {

            // Test whether the touchpoint's raycast hit the obstacle
            if (mIsObstacleTouched) {

                // restore the flag
                bool stillTouched = false;
                if (Input.touchCount != 0) {
                    for (int i = 0; i < Input.touchCount; i ++) {
                        TouchPhase phase = Input.touches[i].phase;
                        if (phase != TouchPhase.Ended && phase != TouchPhase.Canceled) {
                            stillTouched = true;
                            break;
                        }
                    }
                }

                if (stillTouched) {
                    return;
                }
                else {
                    mIsObstacleTouched = false;
                }
            }
            else {

                // Test whether the touchpoint's raycast hit the obstacle
                Vector3 posInScreen = Vector3.zero;
                bool bTouchBegan = false;

                if (Input.touchCount > 0) {
                    if (Input.touches[0].phase == TouchPhase.Began) {
                        bTouchBegan = true;
                        posInScreen = Input.touches[0].position;
                    }
                }
            
                if (bTouchBegan) {
                    Ray ray = UICamera.mainCamera.ScreenPointToRay(posInScreen);
                    mIsObstacleTouched = Physics.Raycast(ray);

                    if (false == mIsObstacleTouched) {
                        ray = gameObject.GetComponent<Camera>().ScreenPointToRay(posInScreen);
                        RaycastHit hit;
                        if (Physics.Raycast(ray, out hit)) {
                            mIsObstacleTouched = ((1 << hit.transform.gameObject.layer) & TouchEventObstacleLayer.value) > 0;
                        }
                    }
                }
            }

            if (mIsObstacleTouched) {
                return;
            }

            // Handle 2 finger touch event
            if (Input.touchCount == 2) {

                Touch t1 = Input.touches[0];
                Touch t2 = Input.touches[1];

                bool anyEnd = t1.phase == TouchPhase.Ended || t1.phase == TouchPhase.Canceled ||
                              t2.phase == TouchPhase.Ended || t2.phase == TouchPhase.Canceled;

                if (anyEnd) {                    
                    OnDoubleTouchEnd(t1.phase == TouchPhase.Ended || t1.phase == TouchPhase.Canceled ? t2.position : t1.position, 0);
                }
                else {

                    Vector2 point1, point2;
                    if (t1.phase == TouchPhase.Began || t2.phase == TouchPhase.Began) {

                        point1 = new Vector2(t1.position.x / Screen.width, t1.position.y / Screen.height);
                        point2 = new Vector2(t2.position.x / Screen.width, t2.position.y / Screen.height);

                        OnDoubleTouchBegin((t1.position + t2.position) / 2, (point1 - point2).magnitude);
                    }
                    else if (t1.phase == TouchPhase.Moved || t2.phase == TouchPhase.Moved) {

                        point1 = new Vector2(t1.position.x / Screen.width, t1.position.y / Screen.height);
                        point2 = new Vector2(t2.position.x / Screen.width, t2.position.y / Screen.height);

                        OnDoubleMoving((point1 - point2).magnitude);
                    }
                }
            }
            else if (Input.touchCount == 1) {

                // Handle single touch start or touch end or touch moving
                Touch t = Input.touches[0];

                if (t.phase == TouchPhase.Moved) {

                    // Touch moving
                    OnSingleMoving(t.position);
                }
                else if (t.phase == TouchPhase.Began) {

                    // Touch down
                    OnSingleTouchBegin(t.position);
                }
                else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {

                    // Touch up
                    OnSingleTouchEnd(t.position);
                }                
            }
        }
        else {
            mIsObstacleTouched = true;
        }
    }

    /// <summary>
    /// Fix the camera's angle to avoid bumping into the boundary
    /// </summary>
    /// <param name="angle">The camera's angle that will be detect</param>
    /// <param name="moveX">The angle offset of the last single touch moving</param>
    /// <param name="threshold">The threshold of the angle in recursive</param>
    /// <returns>The final angle</returns>
    protected float FixAngle (float angle, float moveX, int threshold = 2) {

        angle -= moveX;

        Vector3 dir;

        // Calculte the target's real position
        Vector3 targetPos = Target.transform.localToWorldMatrix.MultiplyPoint(TargetOffset);

        Vector3 cameraPos = targetPos + new Vector3(0.0f, Height, 0.0f);

        Vector3 pos = cameraPos + Quaternion.Euler(0, angle, 0.0f) * new Vector3(Distance, 0.0f, 0.0f);
        dir = (pos - targetPos).normalized;

        // Test whether the camera's angle across the boundary or not
        if (Physics.Raycast(targetPos, dir, Distance, BoundaryLayer.value)) {
            angle = FixAngle(angle, threshold);
        }
        else {

            // Find the nearest angle
            float dir2 = moveX > 0 ? threshold : -threshold;
            float curMove = 0;
            for (int i = 0; i < 360; i ++) {
                curMove += dir2;
                if (Mathf.Abs(curMove) > Mathf.Abs(moveX)) {
                    pos = cameraPos + Quaternion.Euler(0.0f, angle + moveX, 0.0f) * new Vector3(Distance, 0.0f, 0.0f);
                    if (Physics.Raycast(targetPos, (pos - targetPos).normalized, Distance, BoundaryLayer.value)) {
                        angle += curMove - dir2;
                    }
                    else {
                        angle += moveX;
                    }
                    break;
                }

                pos = cameraPos + Quaternion.Euler(0.0f, angle + curMove, 0.0f) * new Vector3(Distance, 0.0f, 0.0f);
                if (Physics.Raycast(targetPos, (pos - targetPos).normalized, Distance, BoundaryLayer.value)) {
                    angle += curMove - dir2;
                    break;
                }
            }
        }

        return angle;
    }

    /// <summary>
    /// Fix the camera's angle to avoid bumping into the boundary
    /// </summary>
    /// <param name="angle">The camera's angle that will be detect</param>
    /// <param name="threshold">The threshold of the angle in recursive</param>
    /// <returns>The final angle</returns>
    protected float FixAngle (float angle, int threshold = 2) {
        Vector3 dir;

        // Calculte the target's real position
        Vector3 targetPos = Target.transform.localToWorldMatrix.MultiplyPoint(TargetOffset);

        Vector3 cameraPos = targetPos + new Vector3(0.0f, Height, 0.0f);

        Vector3 pos = cameraPos + Quaternion.Euler(0.0f, angle, 0.0f) * new Vector3(Distance, 0.0f, 0.0f);
        dir = (pos - targetPos).normalized;

        RaycastHit hit;

        // Test whether the camera's angle across the boundary or not
        if (Physics.Raycast(targetPos, dir, out hit, Distance, BoundaryLayer.value)) {
            float dir2 = WJUtils.CalcIncludedAngle(-dir, hit.normal) > 0 ? threshold : -threshold;
            float fixedAngle = angle;
            for (int i = 0; i < 360; i ++) {
                fixedAngle += dir2;
                pos = cameraPos + Quaternion.Euler(0, fixedAngle, 0.0f) * new Vector3(Distance, 0.0f, 0.0f);
                if (false == Physics.Raycast(targetPos, (pos - targetPos).normalized, Distance, BoundaryLayer.value)) {
                    angle = fixedAngle;
                    break;
                }
            }
        }

        return angle;
    }

    protected void OnSingleTouchBegin (Vector2 posInScreen) {
        mLastScreenPos = posInScreen;
    }

    protected void OnSingleMoving (Vector2 posInScreen) {

        // Get moving offset
        Vector2 faceDiff = (posInScreen - mLastScreenPos);

        Vector2 offset = faceDiff * mUIRoot.pixelSizeAdjustment;

        offset.y *= HeightSlideSpeed;
        offset.x = Mathf.Clamp(offset.x, -AngleSlideLimit, AngleSlideLimit);
        offset.x *= AngleSlideSpeed;


        Height -= offset.y;
        Angle += offset.x;
        mLastScreenPos = posInScreen;

        mSingleMoved = true;
        mSingleMoveX = offset.x;
    }

    protected void OnSingleTouchEnd (Vector2 posInScreen) {

    }

    protected void OnDoubleTouchBegin(Vector2 focusInScreen, float d) {

        m2PointDistance = d;
    }

    protected void OnDoubleMoving (float d) {

        Distance -= (d - m2PointDistance) * DistanceSlideSpeed;

        m2PointDistance = d;
    }

    protected void OnDoubleTouchEnd (Vector2 focusInScreen, float d) {
        mLastScreenPos = focusInScreen;
    }
}
