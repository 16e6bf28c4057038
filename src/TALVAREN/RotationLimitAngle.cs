/*
 * Clamps a rotation to a swing cone of limit degrees around axis, then limits the twist to
 * twistLimit through RotationLimit.LimitTwist.
 */
using UnityEngine;

namespace TALVAREN
{
    public class RotationLimitAngle : RotationLimit{

        public float limit = 45;
        public float twistLimit = 180;

	    protected override Quaternion LimitRotation(Quaternion rotation)
		{
			Quaternion temp = LimitSwing(rotation);
		    Quaternion q = RotationLimit.LimitTwist(temp, axis, secondaryAxis, twistLimit);
            return q;
	    }
	
	    Quaternion LimitSwing(Quaternion rotation) {
		    if (axis == Vector3.zero) {
			    return rotation;
		    }
		    if (rotation == Quaternion.identity) {
			    return rotation;
		    }
		    if (limit >= 180) {
			    return rotation;
		    }
		    if (limit <= 0) {
			    return Quaternion.identity;
		    }
		    // The swing a moves axis to where the rotation sends it and is capped at limit
		    // degrees; n then turns the result back. Example: a 60° swing with limit 45 is pulled
		    // back 15°.
		    Vector3 vec = rotation * axis;
		    Quaternion a = Quaternion.FromToRotation(axis, vec);
	        Quaternion q = Quaternion.RotateTowards(Quaternion.identity, a, limit);
	 	    Quaternion n = Quaternion.FromToRotation(vec, q * axis);
            return n * rotation;
	    }
    }
}
