/*
 * Blends CCD IK in and out over an animated pose. Play marks the chain as playing and, after a
 * delay, snapshots the current rotations as LastRotation. Each LateUpdate, OnUpdateIK restarts the
 * solver from LastRotation so the solution carries across frames, and it fades the result in over
 * bufferTime. Stop fades from the last IK pose back to the animation.
 */
using UnityEngine;

namespace TALVAREN
{
    public class IKAnim : IKCCD
    {
        protected float mStopElapse = 0;
        protected float mStopIKTime = 0;

        protected float mPlayElapse = 0;
        protected float mPlayIKTime = 0;

        private void OnStartPlay()
        {
            for (int i = 0; i < Bones.Length; i++)
            {
                Bones[i].LastRotation = Bones[i].Trans.rotation;
            }
        }

        public void Play(float bufferTime, float delay)
        {
            if (mIsPlaying)
                return;

            base.Play();

            mPlayElapse = 0;
            mPlayIKTime = bufferTime;

            CancelInvoke("OnStartPlay");

            // Invoke takes the method name as a string, so renaming OnStartPlay breaks this call
            // and the CancelInvoke calls.
            Invoke("OnStartPlay", delay);
        }

        public override void Play()
        {
            Play(0.3f, 0.5f);
        }

        public void Stop(float bufferTime)
        {
            CancelInvoke("OnStartPlay");

            if (!mIsPlaying)
                return;

            base.Stop();

            mStopIKTime = bufferTime;
            mStopElapse = 0;
        }

        public override void Stop()
        {
            Stop(0.3f);
        }

        protected override void OnUpdateIK()
        {
            if (mIsPlaying)
            {
                // MotionRotation keeps this frame's animated pose for the blend below.
                for (int i = 0; i < Bones.Length; i++)
                {
                    Bones[i].MotionRotation = Bones[i].Trans.rotation;
                }

                //calc ik
                for (int i = 0; i < Bones.Length; i++)
                {
                    // Restores the previous frame's IK result so the solver continues from it
                    // rather than from the animation.
                    Bones[i].Trans.rotation = Bones[i].LastRotation;
                }

                GetIKSolver().Update(Bones, Weight, GetTailPos(), IterationNum);

                //blend
                if (mPlayElapse < mPlayIKTime)
                {
                    // Example: bufferTime 0.3 with 0.15 s elapsed gives blend 0.5, and a
                    // bufferTime of 0 skips the blend. The blended pose is stored as LastRotation
                    // on the same Bone object.
                    float blend = mPlayElapse / mPlayIKTime;

                    for (int i = 0; i < Bones.Length; i++)
                    {
                        Bone bone = Bones[i];
                        Quaternion quat = Quaternion.Slerp(Bones[i].MotionRotation, Bones[i].Trans.rotation, blend);
                        Bones[i].Trans.rotation = quat;
                        bone.LastRotation = quat;
                    }

                    mPlayElapse += Time.deltaTime;
                }
                else
                {
                    for (int i = 0; i < Bones.Length; i++)
                    {
                        Bones[i].LastRotation = Bones[i].Trans.rotation;
                    }
                }
            }
            else if (mStopElapse < mStopIKTime)
            {
                // LastRotation is not updated here, so the blend always starts from the last IK
                // pose and moves toward the animated pose.
                float blend = mStopElapse / mStopIKTime;

                for (int i = 0; i < Bones.Length; i++)
                {
                    Bones[i].Trans.rotation = Quaternion.Slerp(Bones[i].LastRotation, Bones[i].Trans.rotation, blend);
                }

                mStopElapse += Time.deltaTime;
            }
        }
    }
}
