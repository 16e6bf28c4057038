// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: lookups through the owner, enabled, Invoke, coroutines.
using System.Collections;

namespace UnityEngine
{
    public partial class Component : Object
    {
        internal GameObject m_gameObject;
        internal bool m_awoken, m_started, m_enableSent;

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.m_transform;
        public override string name { get => m_gameObject != null ? m_gameObject.name : base.name; set { if (m_gameObject != null) m_gameObject.name = value; } }
        public string tag { get => m_gameObject.tag; set => m_gameObject.tag = value; }

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public Component GetComponent(System.Type type) => m_gameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentsInChildren<T>(includeInactive);

        public void SendMessage(string methodName, SendMessageOptions options) => m_gameObject.SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_gameObject.SendMessage(methodName, value, options);

        // Components that are not Behaviours count as always enabled.
        internal virtual bool IsEnabled => true;
    }

    public partial class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool enabled
        {
            get => m_enabled;
            set { if (m_enabled != value) { m_enabled = value; StandIn.EnabledChanged(this); } }
        }
        public bool isActiveAndEnabled => m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy;
        internal override bool IsEnabled => m_enabled;
    }

    public partial class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => StandIn.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => StandIn.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => StandIn.s_invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => StandIn.s_invokes.RemoveAll(i => i.owner == this && i.method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => StandIn.StartRoutine(this, routine);
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var routine = StandIn.CallMessage(this, methodName, value, value != null, out _) as IEnumerator;
            return routine == null ? null : StandIn.StartRoutine(this, routine);
        }
    }
}
