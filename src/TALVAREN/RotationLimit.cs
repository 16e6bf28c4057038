using UnityEngine;

namespace TALVAREN
{
    /// <summary>
    /// Base of the joint limits. Keeps the joint's default local rotation; Apply limits the local
    /// rotation relative to that default through LimitRotation.
    /// </summary>
    public abstract class RotationLimit : MonoBehaviour
    {
        /// <summary>
        /// The main axis of the joint in its default local space (the swing is measured from it).
        /// </summary>
        public Vector3 axis = Vector3.forward;

        protected Quaternion mDefaultLocalRotation = Quaternion.identity;

        /// <summary>
        /// An axis orthogonal to axis: up made orthogonal, or right when axis is vertical.
        /// </summary>
        public Vector3 secondaryAxis
        {
            get
            {
                Vector3 ortho = Vector3.ProjectOnPlane(Vector3.up, axis);
                if (ortho.sqrMagnitude < 0.0001f)
                {
                    ortho = Vector3.ProjectOnPlane(Vector3.right, axis);
                }
                return ortho.normalized;
            }
        }

        public Vector3 crossAxis
        {
            get { return Vector3.Cross(axis, secondaryAxis); }
        }

        protected virtual void Awake()
        {
            SetDefaultLocalRotation();
        }

        public void SetDefaultLocalRotation()
        {
            mDefaultLocalRotation = transform.localRotation;
        }

        protected abstract Quaternion LimitRotation(Quaternion rotation);

        /// <summary>
        /// Limits the local rotation relative to the default one, writing it back only when the
        /// limit changed it.
        /// </summary>
        public void Apply()
        {
            Quaternion rotation = Quaternion.Inverse(mDefaultLocalRotation) * transform.localRotation;
            Quaternion limited = LimitRotation(rotation);

            if (limited != rotation)
            {
                transform.localRotation = mDefaultLocalRotation * limited;
            }
        }

        /// <summary>
        /// Clamps the twist about axis to twistLimit degrees either way; the twist is how far
        /// orthoAxis turned about the rotated axis beyond what the swing alone does. A limit of
        /// 180 or more leaves the twist free.
        /// </summary>
        protected static Quaternion LimitTwist(Quaternion rotation, Vector3 axis, Vector3 orthoAxis, float twistLimit)
        {
            if (twistLimit >= 180)
            {
                return rotation;
            }

            Vector3 normal = rotation * axis;
            Vector3 swungOrtho = Quaternion.FromToRotation(axis, normal) * orthoAxis;
            Vector3 turnedOrtho = rotation * orthoAxis;

            float twist = Mathf.Atan2(Vector3.Dot(Vector3.Cross(swungOrtho, turnedOrtho), normal.normalized), Vector3.Dot(swungOrtho, turnedOrtho)) * Mathf.Rad2Deg;
            float limited = Mathf.Clamp(twist, -Mathf.Max(0, twistLimit), Mathf.Max(0, twistLimit));

            return Quaternion.AngleAxis(limited - twist, normal) * rotation;
        }

        /// <summary>
        /// The angle in degrees between v1 and v2 once both are projected onto the plane of normal.
        /// </summary>
        protected static float GetOrthogonalAngle(Vector3 v1, Vector3 v2, Vector3 normal)
        {
            return Vector3.Angle(Vector3.ProjectOnPlane(v1, normal), Vector3.ProjectOnPlane(v2, normal));
        }
    }
}
