/*
 * Limits a joint rotation in two stages: the swing of the main axis is clamped to a per-direction
 * angle read from a curve, then the twist is clamped to twistLimit.
 */
using UnityEngine;

namespace TALVAREN
{
	public class RotationLimitSpline : RotationLimit
	{
		[SerializeField]
		[HideInInspector]
		public AnimationCurve spline;

		public float twistLimit = 180.0f;

		public void SetSpline(Keyframe[] keyframes)
		{
			spline.keys = keyframes;
		}
		protected override Quaternion LimitRotation(Quaternion rotation)
		{
			Quaternion swing = LimitSwing(rotation);

			return LimitTwist(swing, this.axis, this.secondaryAxis, twistLimit);
		}

		public Quaternion LimitSwing(Quaternion rotation)
		{
			if(axis == Vector3.zero)
			{
				return rotation;
			}

			if(rotation == Quaternion.identity)
			{
				return rotation;
			}

			Vector3 rotAxis = rotation * this.axis;

			float outerAngle = GetOrthogonalAngle(rotAxis, this.secondaryAxis, this.axis);
			float dot = Vector3.Dot(rotAxis, this.crossAxis);
			// When the rotated axis points against crossAxis the angle is mirrored: 90 becomes
			// 270, so the curve is sampled over a full turn around the axis.
			if(dot < 0.0f)
			{
				outerAngle = 180.0f + (180.0f - outerAngle);
			}

			float limit = spline.Evaluate(outerAngle);

			Quaternion toLimitSwing = Quaternion.FromToRotation(axis, rotAxis);
			toLimitSwing = Quaternion.RotateTowards(Quaternion.identity, toLimitSwing, limit);

			Quaternion limitedSwing = Quaternion.FromToRotation(rotAxis, toLimitSwing * axis);

			return limitedSwing * rotation;
		}
	}
}
