/*
 * Copies the main camera's world position onto this object in LateUpdate, every frame.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

	private Transform mTransform;
	private Transform mCameraTrans;
	void Awake()
	{
		mTransform=transform;
		mCameraTrans=Camera.main.transform;
	}
	void LateUpdate()
	{
		mTransform.position = mCameraTrans.position;
	}
}
