// Stands in for Unity's Rigidbody (forces, impulses, drag and gravity integrated each fixed step), Joint/SpringJoint
// (a spring without slack holding two bodies at the separation they had when connected) and PhysicMaterial (settings
// held, no solver).
namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1 }

    public enum RigidbodyConstraints { None = 0 }

    public enum PhysicMaterialCombine { Average = 0, Minimum = 2 }

    public partial class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        /// <summary>
        /// Step never reads constraints, so no position or rotation axis is ever frozen, unlike
        /// Unity, which locks the axes that the constraints flags select.
        /// </summary>
        public RigidbodyConstraints constraints;
        public Vector3 velocity;
        public Vector3 angularVelocity;

        // Accelerations gathered from forces until the next step (inertia taken as the mass).
        Vector3 mAcceleration, mAngularAcceleration;

        public Vector3 worldCenterOfMass
        {
            get
            {
                Collider c = GetComponent<Collider>();
                return c != null ? c.bounds.center : transform.position;
            }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse) velocity += force / mass;
            else mAcceleration += force / mass;
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * force, mode);

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            Vector3 torque = Vector3.Cross(position - worldCenterOfMass, force) / mass;
            if (mode == ForceMode.Impulse) angularVelocity += torque;
            else mAngularAcceleration += torque;
        }

        void Step(float dt)
        {
            if (!isKinematic)
            {
                // Gravity is fixed at (0, -9.81, 0) here, unlike Unity, which takes it from
                // Physics.gravity. So a changed gravity setting has no effect on these bodies.
                velocity += (mAcceleration + (useGravity ? new Vector3(0, -9.81f, 0) : Vector3.zero)) * dt;
                velocity *= Mathf.Clamp01(1f - drag * dt);
                transform.position += velocity * dt;
                angularVelocity += mAngularAcceleration * dt;
                angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
                float speed = angularVelocity.magnitude;
                if (speed > 0) transform.rotation = Quaternion.AngleAxis(speed * dt * 57.29578f, angularVelocity / speed) * transform.rotation;
            }
            mAcceleration = mAngularAcceleration = Vector3.zero;
        }

        internal static void StepAll()
        {
            foreach (SpringJoint joint in StandIn.AllLive<SpringJoint>())
                if (joint.gameObject.activeInHierarchy) joint.Pull();
            foreach (Rigidbody rb in new System.Collections.Generic.List<Rigidbody>(StandIn.AllLive<Rigidbody>()))
                if (rb != null && rb.gameObject.activeInHierarchy) rb.Step(Time.fixedDeltaTime);
        }
    }

    public partial class Joint : Component
    {
        [SerializeField] Rigidbody m_ConnectedBody;
        internal float m_RestLength;

        // Connecting keeps the separation the two bodies have now.
        public Rigidbody connectedBody
        {
            get => m_ConnectedBody;
            set
            {
                m_ConnectedBody = value;
                if (value != null) m_RestLength = (value.transform.position - transform.position).magnitude;
            }
        }
    }

    public partial class SpringJoint : Joint
    {
        public float spring = 10f;
        public float damper = 0.2f;
        /// <summary>
        /// Pull reads neither minDistance nor maxDistance. The spring always acts toward the single
        /// rest length set on connecting, where Unity's SpringJoint lets the distance move freely
        /// between these two limits.
        /// </summary>
        public float minDistance;
        public float maxDistance;

        // Pulls this body and the connected one toward the rest separation: spring x stretch along the line between
        // them, slowed by damper x their relative speed along it.
        internal void Pull()
        {
            Rigidbody body = GetComponent<Rigidbody>();
            if (body == null || connectedBody == null) return;
            Vector3 line = connectedBody.transform.position - transform.position;
            float length = line.magnitude;
            if (length == 0f) return;
            Vector3 along = line / length;
            Vector3 force = along * (spring * (length - m_RestLength) + damper * Vector3.Dot(connectedBody.velocity - body.velocity, along));
            body.AddForce(force);
            connectedBody.AddForce(-force);
        }
    }

    public partial class PhysicMaterial : Object
    {
        public float bounciness;
        public float staticFriction = 0.6f;
        public float dynamicFriction = 0.6f;
        public PhysicMaterialCombine frictionCombine;
        public PhysicMaterialCombine bounceCombine;
    }
}
