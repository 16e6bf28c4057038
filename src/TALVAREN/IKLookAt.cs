/*
 * Turns up to three bone pairs toward the tail position: pair 0–1 when HeadIKUpdate is set, and
 * pairs 2–3 and 4–5 when EyesIKUpdate is set. In each pair, the second bone marks where the first
 * one faces. OnUpdateIK eases each turn through LastRotation and ramps mLookAtIKWeight up while
 * playing and down after Stop.
 */
using UnityEngine;

namespace TALVAREN
{
    public class IKLookAt : IKProcessor
    {
        public float AngleLimit = 45f;
        public float EyesAngleLimit = 30f;
        public float Tolerance = 0f; // 오차 범위 (이 범위 안에 들어온다면 OK.)
        public float EyesTolerance = 15f; // 오차 범위 (이 범위 안에 들어온다면 OK.)
        public float IKTransitionSpeed = 5f; // 일정 상태가 되기까지의 시간

        public bool HeadIKUpdate = true;
        public bool EyesIKUpdate = false;

        protected float mLookAtIKWeight = 0f;

        private void Start()
        {
            if (Bones.Length > 0)
            {
                Bones[0].LastRotation = Bones[0].Trans.rotation;
            }

            if (Bones.Length > 2)
            {
                Bones[2].LastRotation = Bones[2].Trans.rotation;
            }

            if (Bones.Length > 4)
            {
                Bones[4].LastRotation = Bones[4].Trans.rotation;
            }
        }

        public override void Stop()
        {
            base.Stop();
            
            // Freezes the target at its current position so the fade-out aims at a fixed point;
            // once the transform is cleared, GetTailPos falls back to IKTailPos.
            if (IKTailTarget)
            {
                IKTailPos = IKTailTarget.transform.position;
                IKTailTarget = null;
            }

        }

        public void LookAtImmediate()
        {
            Vector3 tailPos = GetTailPos();

            if (HeadIKUpdate)
            {
                // A speed of 100000 pushes the Slerp factor past 1 on any ordinary frame, where it
                // clamps, so the turn is applied at once.
                UpdateLocation(Bones[0], Bones[1], tailPos, 1.0f, AngleLimit, Tolerance, 100000f);
            }

            if (EyesIKUpdate)
            {
                UpdateLocation(Bones[2], Bones[3], tailPos, 1.0f, EyesAngleLimit, EyesTolerance, 100000f);
                UpdateLocation(Bones[4], Bones[5], tailPos, 1.0f, EyesAngleLimit, EyesTolerance, 100000f);
            }
        }

        /// <summary>
        /// OnUpdateIK is overridden without calling the solver, so this class's update never
        /// reaches the null.
        /// </summary>
        public override IKSolver GetIKSolver()
        {
            return null;
        }

        protected void UpdateLocation(Bone ik, Bone ikLookAt, Vector3 tailPos, float weight, float angleLimit, float tolerance, float speed = 10)
        {
            //두 벡터의 각도가 한계치보다 크다면 한계치에 해당되는 오일러 앵글을 리턴
            //두 벡터의 각도가 한계치보다 작다면 두 벡터의 각도에 해당되는 오일러 앵글을 리턴

            Vector3 ikLookAtDirection = ikLookAt.Trans.position - ik.Trans.position;
            Vector3 targetDirection = tailPos - ik.Trans.position;

            // Example: 60° off with tolerance 15 and limit 30 gives 30. A target only 10° off,
            // within tolerance 15, gives 0 and no turn.
            angleLimit = Mathf.Min(Mathf.Max(0, Vector3.Angle(ikLookAtDirection, targetDirection) - tolerance), angleLimit);

            Quaternion angle = Quaternion.FromToRotation(ikLookAtDirection, targetDirection) * ik.Trans.rotation;
            angle = Quaternion.RotateTowards(ik.Trans.rotation, Quaternion.Slerp(ik.Trans.rotation, angle, weight), angleLimit);

            Bone ikTemp = ik;
            // Smooths from last frame's result toward the limited target. The component's Weight,
            // not the weight parameter, scales this rate, and Slerp clamps it at 1.
            Quaternion temp = Quaternion.Slerp(ik.LastRotation, angle, Weight * Time.deltaTime * speed);
            ik.Trans.rotation = temp;
            ikTemp.LastRotation = temp;
        }

        protected override void OnUpdateIK()
        {
            Vector3 tailPos = GetTailPos();

            if (HeadIKUpdate)
            {
                UpdateLocation(Bones[0], Bones[1], tailPos, mLookAtIKWeight, AngleLimit, Tolerance, 10);
            }

            if (EyesIKUpdate)
            {
                UpdateLocation(Bones[2], Bones[3], tailPos, mLookAtIKWeight, EyesAngleLimit, EyesTolerance, 10);
                UpdateLocation(Bones[4], Bones[5], tailPos, mLookAtIKWeight, EyesAngleLimit, EyesTolerance, 10);
            }

            // The weight is updated after use, so the new value applies next frame; at speed 5, a
            // full ramp takes 0.2 s.
            mLookAtIKWeight = mIsPlaying ? Mathf.Min(1f, mLookAtIKWeight + Time.deltaTime * IKTransitionSpeed) : Mathf.Max(0, mLookAtIKWeight - Time.deltaTime * IKTransitionSpeed);
        }
    }
}
