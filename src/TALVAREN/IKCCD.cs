/*
 * Gives IKProcessor one IKSolverCCD instance, which its default update runs while playing.
 */
using UnityEngine;

namespace TALVAREN
{
    public class IKCCD : IKProcessor
    {
        public IKCCD()
        {

        }

        protected IKSolver mSolver = new IKSolverCCD();

        public override IKSolver GetIKSolver()
        {
            return mSolver;
        }
    }
}
