/*
 * Moves the camera, the background and the "BounceEffect" object with the sphere. Awake stores
 * their offsets from the sphere or camera and their starting positions. LateUpdate follows the
 * sphere's x and lets camera and background rise with it but never move down, and keeps the effect
 * fixed relative to the camera. ResetGame restores the stored positions, with the sphere shifted
 * by (0.5, -7, 0). ReviveGame puts the sphere back at that same spot's stored screen position
 * under the current camera.
 */
using UnityEngine;

public class FollowSphere : MonoBehaviour {


    Vector3 mSavedSpherePos;
    Vector3 mSavedCameraPos;
    Vector3 mSavedBgPos;
    Vector3 mSavedSphereScreenPos;
    public void ResetGame()
    {
        mTransform.position = mSavedSpherePos + new Vector3(0.5f,-7 ,0);
        mCameraTrans.position = mSavedCameraPos;
        m_bgTransform.position = mSavedBgPos;
    }

    public void ReviveGame()
    {
        mTransform.position = Camera.main.ScreenToWorldPoint(mSavedSphereScreenPos);
    }

    Transform mTransform;
    float mMinPositionY;
    Transform mCameraTrans;
    Vector3 mOffset;

    Transform m_bgTransform;
    Vector3 mOffsetBg;
    
    Transform mEffectTransform;
    Vector3 mOffsetEffect;
    void Awake()
    {
        mTransform = transform;
        mCameraTrans = Camera.main.transform;
        if (WJUtils.GetDeviceType().Equals("iPhoneX"))
        {
            // The iPhoneX camera move comes before the offset is taken, so the extra distance is
            // part of every later camera position.
            Camera.main.transform.position = new Vector3(mCameraTrans.position.x,mCameraTrans.position.y,mCameraTrans.position.z - 4);
        }
        mOffset = mCameraTrans.position - mTransform.position;
        
        
        mMinPositionY = mTransform.position.y;

        m_bgTransform = GameObject.Find("BackGround").transform;
        mOffsetBg = m_bgTransform.position - mTransform.position;

        mEffectTransform = GameObject.Find("BounceEffect").transform;
        mOffsetEffect = mEffectTransform.position - mCameraTrans.position;

        mSavedSpherePos = mTransform.position;
        mSavedCameraPos = mCameraTrans.position;
        mSavedBgPos = m_bgTransform.position;
        mSavedSphereScreenPos = Camera.main.WorldToScreenPoint(mSavedSpherePos+ new Vector3(0.5f,-7,0));
    }

    void LateUpdate()
    {
        // This equals max(sphere y, start y) + offset y; with start y 0 and offset 5, a sphere at
        // 3 gives 8 and one at -2 gives 5. The check below keeps the camera from going down.
        float cameraPositionY = mTransform.position.y > mMinPositionY ? mTransform.position.y - mMinPositionY + mOffset.y + mMinPositionY : mOffset.y + mMinPositionY;
        if (cameraPositionY < mCameraTrans.position.y)
        {
            cameraPositionY = mCameraTrans.position.y;
        }
        mCameraTrans.position = new Vector3(mOffset.x + mTransform.position.x, cameraPositionY, mCameraTrans.position.z);

        float yPosBg = mTransform.position.y > mMinPositionY ? mTransform.position.y - mMinPositionY + mOffsetBg.y + mMinPositionY : mOffsetBg.y + mMinPositionY;
        if (yPosBg < m_bgTransform.position.y)
        {
            yPosBg = m_bgTransform.position.y;
        }
        m_bgTransform.position = new Vector3(mOffsetBg.x + mTransform.position.x, yPosBg, m_bgTransform.position.z);

        // The effect keeps a fixed offset from the camera in x and y, but its z is always set to
        // 0.
        mEffectTransform.position = new Vector3(mOffsetEffect.x + mCameraTrans.position.x, mOffsetEffect.y + mCameraTrans.position.y, 0);
    }
}
