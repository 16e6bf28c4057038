// Stand-in for UnityEngine.Resources and ScriptableObject: assets the host registered per path (StandIn.RegisterAsset);
// any other path gives a blank placeholder of the asked type named after the path's last part.
using System;

namespace UnityEngine
{
    public sealed partial class Resources
    {
        public static Object Load(string path) => StandIn.LoadAsset(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)StandIn.LoadAsset(path, typeof(T));
        public static Object[] LoadAll(string path) => StandIn.LoadAllAssets(path, typeof(Object));
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Finish();
            return op;
        }
    }

    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            StandIn.CallMessage(so, "Awake", null, false, out _);
            StandIn.CallMessage(so, "OnEnable", null, false, out _);
            return so;
        }
    }
}
