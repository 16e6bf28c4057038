/*
 * Tests the TALVAREN IK solvers and rotation limits on small bone rigs built in code, advancing
 * the engine with StandIn.Frame. Chain builds a three-link arm with a target within reach.
 * RestPose stands in for animation, so IKAnim's blend in and back out can be measured by the tip's
 * distance to rest and to target. The limit tests set a bone's local rotation, call Apply and
 * measure the angle that remains.
 */
using System.IO;
using TALVAREN;
using UnityEngine;
using Xunit;

public class IkTests
{
    /// <summary>
    /// Every test here shares one fixed folder under the temp path and registers nothing, unlike
    /// Engine.Fresh.
    /// </summary>
    static void Reset() => StandIn.Reset(Path.Combine(Path.GetTempPath(), "bounceup-ik"));

    // A root at the origin and three links each one unit along its parent's x: the tip starts at (3, 0, 0).
    static T Chain<T>(out Transform tip) where T : IKProcessor
    {
        Transform parent = new GameObject("Root").transform;
        T ik = parent.gameObject.AddComponent<T>();
        Bone[] bones = new Bone[4];
        // bones[0] is the root. Each new link is parented to the one before, so the links form a
        // chain.
        bones[0] = new Bone { Trans = parent };
        for (int i = 1; i < 4; i++)
        {
            Transform link = new GameObject("Link" + i).transform;
            link.SetParent(parent, false);
            link.localPosition = new Vector3(1, 0, 0);
            bones[i] = new Bone { Trans = link };
            parent = link;
        }
        tip = parent;
        ik.Bones = bones;
        ik.Weight = 50;
        ik.IterationNum = 10;
        ik.IKTailTarget = new GameObject("Target").transform;
        // The target is about 1.8 units from the root, inside the arm's 3-unit reach.
        ik.IKTailTarget.position = new Vector3(1, 1.5f, 0);
        return ik;
    }

    // Stands in for the animation: puts the bones back in their rest pose every Update.
    class RestPose : MonoBehaviour
    {
        public Bone[] Bones;
        /// <summary>
        /// Because the pose is reset every frame, any bend that persists must be reapplied by
        /// IKAnim each frame.
        /// </summary>
        void Update() { foreach (Bone b in Bones) b.Trans.localRotation = Quaternion.identity; }
    }

    static float Off(Transform tip, Vector3 p) => Vector3.Distance(tip.position, p);

    [Fact]
    public void C11_IKCCD_TipReachesTargetOnlyAfterPlay()
    {
        Reset();
        IKCCD ik = Chain<IKCCD>(out Transform tip);

        StandIn.Frame(0.02f);
        // Without Play, the solver leaves the chain straight.
        Assert.Equal(new Vector3(3, 0, 0), tip.position);

        ik.Play();
        StandIn.Frame(0.02f);
        // After Play, a single 0.02 s frame puts the tip within 0.001 of the target.
        Assert.True(Off(tip, new Vector3(1, 1.5f, 0)) < 0.001f);
    }

    [Fact]
    public void C11_IKAnim_BlendsIntoIkOverBufferAndBackAfterStop()
    {
        Reset();
        IKAnim ik = Chain<IKAnim>(out Transform tip);
        ik.gameObject.AddComponent<RestPose>().Bones = ik.Bones;
        Vector3 target = ik.IKTailTarget.position, rest = new Vector3(3, 0, 0);

        // At 0.02 s per frame, the 0.3 s blend spans 15 frames.
        ik.Play(0.3f, 0f);
        StandIn.Frame(0.02f);
        // One frame in, the tip is still at rest.
        Assert.True(Off(tip, rest) < 0.001f);
        for (int i = 0; i < 7; i++) StandIn.Frame(0.02f);
        // After 8 frames (0.16 s), the tip lies between rest and target.
        Assert.True(Off(tip, target) > 0.01f && Off(tip, rest) > 0.01f);
        for (int i = 0; i < 12; i++) StandIn.Frame(0.02f);
        // After 20 frames (0.4 s), past the 0.3 s buffer, the tip is on the target.
        Assert.True(Off(tip, target) < 0.001f);

        // Stop(0.3) runs the same blend in reverse, from the target back to rest.
        ik.Stop(0.3f);
        StandIn.Frame(0.02f);
        Assert.True(Off(tip, target) < 0.001f);
        for (int i = 0; i < 7; i++) StandIn.Frame(0.02f);
        Assert.True(Off(tip, target) > 0.01f && Off(tip, rest) > 0.01f);
        for (int i = 0; i < 12; i++) StandIn.Frame(0.02f);
        Assert.True(Off(tip, rest) < 0.001f);
    }

    [Fact]
    public void C11_IKLookAt_TurnsHeadNoFurtherThanAngleLimit()
    {
        Reset();
        Transform head = new GameObject("Head").transform;
        Transform face = new GameObject("Face").transform;
        face.SetParent(head, false);
        face.localPosition = new Vector3(0, 0, 1);
        IKLookAt look = head.gameObject.AddComponent<IKLookAt>();
        look.Bones = new[] { new Bone { Trans = head }, new Bone { Trans = face } };
        look.IKTailTarget = new GameObject("Target").transform;
        look.IKTailTarget.position = new Vector3(5, 0, 0);
        StandIn.Frame(0.02f);
        // Frames alone do not turn the head; only LookAtImmediate does.
        Assert.Equal(Quaternion.identity, head.rotation);

        look.LookAtImmediate();

        // The target at +x is 90 degrees from the face's forward direction, yet with no limit set
        // the head turns only 45 degrees towards it.
        Assert.Equal(45f, Quaternion.Angle(Quaternion.identity, head.rotation), 2);
        Assert.Equal(45f, Vector3.Angle(Vector3.forward, face.position - head.position), 2);
        Assert.True(face.position.x > 0);
    }

    [Fact]
    public void C11_RotationLimitAngle_LimitsSwingAndTwist()
    {
        Reset();
        Transform bone = new GameObject("Bone").transform;
        RotationLimitAngle limit = bone.gameObject.AddComponent<RotationLimitAngle>();
        limit.axis = Vector3.right;
        limit.limit = 45;

        // A 70-degree swing about forward, away from the right axis, is cut back to 45.
        bone.localRotation = Quaternion.AngleAxis(70, Vector3.forward);
        limit.Apply();
        Assert.True(Quaternion.Angle(bone.localRotation, Quaternion.AngleAxis(45, Vector3.forward)) < 0.01f);

        // With twistLimit 30, a 90-degree twist about the axis itself is cut back to 30.
        limit.twistLimit = 30;
        bone.localRotation = Quaternion.AngleAxis(90, Vector3.right);
        limit.Apply();
        Assert.True(Quaternion.Angle(bone.localRotation, Quaternion.AngleAxis(30, Vector3.right)) < 0.01f);
    }

    // Swings the bone 70 degrees from its axis towards dir, applies the limit, gives the swing left.
    static float Swing70(RotationLimitSpline limit, Vector3 dir)
    {
        // Rotating about axis × dir tilts the axis 70 degrees towards dir.
        limit.transform.localRotation = Quaternion.AngleAxis(70, Vector3.Cross(limit.axis, dir));
        limit.Apply();
        // The angle between the axis and its rotated image is the swing that remains after the
        // limit.
        return Vector3.Angle(limit.axis, limit.transform.localRotation * limit.axis);
    }

    [Fact]
    public void C11_RotationLimitSpline_SwingLimitFollowsCurveByDirection()
    {
        Reset();
        RotationLimitSpline limit = new GameObject("Bone").AddComponent<RotationLimitSpline>();
        limit.axis = Vector3.forward;
        limit.spline = new AnimationCurve(new Keyframe(0, 30), new Keyframe(360, 30));

        // A flat curve at 30 cuts every direction to 30, checked every 45 degrees around the axis.
        for (int deg = 0; deg < 360; deg += 45)
            Assert.Equal(30f, Swing70(limit, Quaternion.AngleAxis(deg, limit.axis) * limit.secondaryAxis), 2);

        // Keyed by the direction from secondaryAxis towards crossAxis: 60 at 90 degrees, 10 at 270.
        limit.SetSpline(new[] { new Keyframe(0, 30), new Keyframe(90, 60), new Keyframe(270, 10), new Keyframe(360, 30) });
        Assert.Equal(60f, Swing70(limit, limit.crossAxis), 2);
        Assert.Equal(10f, Swing70(limit, -limit.crossAxis), 2);
    }
}
