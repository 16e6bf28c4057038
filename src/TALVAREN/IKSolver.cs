/*
 * Bends a bone chain toward a target by cyclic coordinate descent: the CCD subclass of an abstract
 * solver, on each call, turns each joint from the one before the last bone back to the first.
 */
using UnityEngine;

namespace TALVAREN {
    //=============================================================================
    // IKソルバ親クラス
    public abstract class IKSolver {

        protected IKSolver() {
        }

        public abstract void Update(Bone[] bones, float weightScale, Vector3 target, int iterationNum);
    }

    //=============================================================================
    // CCDソルバ
    public class IKSolverCCD : IKSolver {

        public IKSolverCCD() {
        }

        public override void Update(Bone[] bones, float weightScale, Vector3 target, int iterationNum) {
            for(int j=0; j<iterationNum; ++j)
            {
                // Starts at Length-2 because the last bone is the tip being aimed, so a one-bone
                // chain does nothing.
                for(int i=bones.Length-2; i>=0; --i)
                {
                    Vector3 targetpos;

                    Vector3 dir_prev = bones[bones.Length - 1].Trans.position - bones[i].Trans.position;
                    targetpos = target - bones[i].Trans.position;

                    Quaternion rot = Quaternion.FromToRotation(dir_prev, targetpos) * bones[i].Trans.rotation;
                    // Slerp clamps its factor to 0..1, so a factor of 0.5 turns the joint halfway
                    // toward the aim.
                    bones[i].Trans.rotation = Quaternion.Slerp(
                        bones[i].Trans.rotation
                       , rot
                       , bones[i].Weight * weightScale * Time.deltaTime
                    );
                    // The limit runs per joint, so the next joint aims from the constrained tip.
                    var limit = bones[i].Trans.GetComponent<RotationLimit>();
                    if(limit != null){
                        limit.Apply();
                    }
                }
            }
        }
    }
}
