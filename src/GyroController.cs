/*
 * Drives the object's rotation from the device gyroscope. AttachGyro captures a baseline from the
 * screen orientation fix, a horizontal calibration taken from the current attitude, and the
 * object's current heading, and folds them into a reference rotation. Update then slerps toward
 * cameraBase times the converted (reference times attitude) times the orientation fix. DetachGyro
 * only stops updates and keeps the baseline, while ForceUpdate applies the same target without
 * smoothing.
 */
using UnityEngine;

public class GyroController : MonoBehaviour {
    public float LerpSpeed = 1.0f;

    private bool isGyroEnabled = false;

    private readonly Quaternion baseIdentity = Quaternion.Euler(90, 0, 0);
    private readonly Quaternion landscapeRight = Quaternion.Euler(0, 0, 90);
    private readonly Quaternion landscapeLeft = Quaternion.Euler(0, 0, -90);
    private readonly Quaternion upsideDown = Quaternion.Euler(0, 0, 180);

    private Quaternion cameraBase = Quaternion.identity;
    private Quaternion calibration = Quaternion.identity;
    private Quaternion baseOrientation = Quaternion.Euler(90, 0, 0);
    private Quaternion baseOrientationRotationFix = Quaternion.identity;

    private Quaternion referanceRotation = Quaternion.identity;

    protected void Update() {
        if (isGyroEnabled) {
            // The slerp factor is Time.deltaTime * LerpSpeed; at 60 fps with LerpSpeed 1, the
            // rotation closes about 1/60 of the remaining gap each frame.
            transform.rotation = Quaternion.Slerp(transform.rotation,
                cameraBase * (ConvertRotation(referanceRotation * Input.gyro.attitude) * GetRotFix()),
                Time.deltaTime * LerpSpeed
            );
        }
    }
    public void ForceUpdate() {
        transform.rotation = cameraBase * (ConvertRotation(referanceRotation * Input.gyro.attitude) * GetRotFix());
    }

    public void AttachGyro() {
        isGyroEnabled = true;
        // The order matters: the orientation fix is set first because calibration reads it, and
        // the reference rotation is built last from both.
        ResetBaseOrientation();
        UpdateCalibration(true);
        UpdateCameraBaseRotation(true);
        RecalculateReferenceRotation();
    }

    public void DetachGyro() {
        isGyroEnabled = false;
    }

    private void UpdateCalibration(bool onlyHorizontal) {
        if (onlyHorizontal) {
            // Rotates the device's -Z axis by the current attitude, then drops z to keep only the
            // in-plane tilt; a zero result means no calibration.
            var fix = Input.gyro.attitude * (new Vector3(0, 0, -1));
            fix.z = 0;
            if (fix == Vector3.zero) {
                calibration = Quaternion.identity;
            }
            else {
                calibration = Quaternion.FromToRotation(baseOrientationRotationFix * new Vector3(0, 1, 0), fix);
            }
        }
        else {
            calibration = Input.gyro.attitude;
        }
    }

    private void UpdateCameraBaseRotation(bool onlyHorizontal) {
        if (onlyHorizontal) {
            // Flattening forward onto the ground plane keeps only the heading; looking straight up
            // or down gives zero, which falls back to identity.
            var fw = transform.forward;
            fw.y = 0;
            if (fw == Vector3.zero) {
                cameraBase = Quaternion.identity;
            }
            else {
                cameraBase = Quaternion.FromToRotation(new Vector3(0, 0, 1), fw);
            }
        }
        else {
            cameraBase = transform.rotation;
        }
    }

    private static Quaternion ConvertRotation(Quaternion q) {
        // Negating z and w flips the handedness of the gyro quaternion into Unity's convention.
        return new Quaternion(q.x, q.y, -q.z, -q.w);
    }

    /// <summary>
    /// This is a roll correction per screen orientation; orientations not listed, such as face up,
    /// get identity.
    /// </summary>
    private Quaternion GetRotFix() {
        if (Screen.orientation == UnityEngine.ScreenOrientation.Portrait) {
            return Quaternion.identity;
        }

        if (Screen.orientation == UnityEngine.ScreenOrientation.LandscapeLeft || Screen.orientation == UnityEngine.ScreenOrientation.LandscapeLeft) {
            return landscapeLeft;
        }

        if (Screen.orientation == UnityEngine.ScreenOrientation.LandscapeRight) {
            return landscapeRight;
        }

        if (Screen.orientation == UnityEngine.ScreenOrientation.PortraitUpsideDown) {
            return upsideDown;
        }

        return Quaternion.identity;
    }

    private void ResetBaseOrientation() {
        baseOrientationRotationFix = GetRotFix();
        baseOrientation = baseOrientationRotationFix * baseIdentity;
    }

    private void RecalculateReferenceRotation() {
        referanceRotation = Quaternion.Inverse(baseOrientation) * Quaternion.Inverse(calibration);
    }
}
