/*
 * Base class for IK components that act on a serialized Bone chain. LateUpdate runs after Unity's
 * animation step and calls OnUpdateIK every frame. The default OnUpdateIK solves toward GetTailPos
 * with the subclass's solver, but only between Play and Stop.
 */
using UnityEngine;

namespace TALVAREN
{
    [System.Serializable]
    public class Bone
    {
        public Transform Trans = null;

        public float Weight = 1f;

        /// <summary>
        /// Per-bone rotations that subclasses carry between frames.
        /// </summary>
        public Quaternion LastRotation = Quaternion.identity;
        public Quaternion MotionRotation = Quaternion.identity;
    }

    public abstract class IKProcessor : MonoBehaviour
    {
        public enum IKTailType
        {
            Transform,
            Position
        }

        public abstract IKSolver GetIKSolver();

        public float Weight = 1f;

        public int IterationNum = 1;

        public Vector3 IKTailPos = Vector3.zero;

        public Transform IKTailTarget = null;
        public IKTailType TargetType = IKTailType.Transform;

        public Bone[] Bones = new Bone[0];

        protected bool mIsPlaying = true;

        protected virtual void Awake()
        {
            // Components start out stopped, so a subclass that overrides Awake must call this
            // method.
            mIsPlaying = false;
        }

        private void LateUpdate()
        {
            OnUpdateIK();
        }

        public virtual void Play()
        {
            mIsPlaying = true;
        }

        public virtual void Stop()
        {
            mIsPlaying = false;
        }

        public bool IsPlaying()
        {
            return mIsPlaying;
        }

        protected Vector3 GetTailPos()
        {
            // Position mode always uses IKTailPos. Transform mode uses the target's position, or
            // IKTailPos when the target is unset or destroyed.
            Vector3 tailPos = TargetType == IKTailType.Position ? IKTailPos : (IKTailTarget ? IKTailTarget.position : IKTailPos);
            return tailPos;
        }

        public void ResetBonesDefaultLocalRotation()
        {
            for (int i = 0; i < Bones.Length; i++)
            {
                RotationLimit rotLimit = Bones[i].Trans.GetComponent<RotationLimit>();

                if (rotLimit != null)
                {
                    rotLimit.SetDefaultLocalRotation();
                }
            }
        }

        protected virtual void OnUpdateIK()
        {
            if (!mIsPlaying)
                return;

            GetIKSolver().Update(Bones, Weight, GetTailPos(), IterationNum);
        }
    }
}
