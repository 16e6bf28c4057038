// The host side of the engine stand-in (no Unity name): runs frames, owns the live scene, scenes, assets and input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class StandIn
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Component> s_components = new List<Component>();
        static readonly List<GameObject> s_pendingWake = new List<GameObject>();
        static readonly List<(Object obj, double due)> s_destroyQueue = new List<(Object, double)>();
        internal static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> s_loads = new List<(string, LoadSceneMode, AsyncOperation)>();
        static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();
        static readonly Dictionary<(string, Type), Object> s_placeholders = new Dictionary<(string, Type), Object>();
        static int s_suspend;
        static double s_fixedAccumulator;
        internal static string s_activeScene = "";

        // Subscribed by other stand-ins: after each FixedUpdate step, after Update (collisions), after LateUpdate (cameras).
        public static event Action onFixedStep, onAfterUpdate, onRender;

        internal sealed class InvokeEntry { public MonoBehaviour owner; public string method; public double due; public float repeat; }

        public static void Reset(string dataPath)
        {
            foreach (GameObject go in s_objects.ToArray())
                if (!go.m_destroyed && go.m_transform.m_parent == null) DestroyNow(go);
            foreach (Object asset in s_assets.Values) asset.m_destroyed = true;
            s_objects.Clear(); s_components.Clear(); s_pendingWake.Clear(); s_destroyQueue.Clear(); s_invokes.Clear();
            s_routines.Clear(); s_scenes.Clear(); s_loads.Clear(); s_assets.Clear(); s_placeholders.Clear();
            s_suspend = 0; s_fixedAccumulator = 0; s_activeScene = "";
            Time.ResetClock();
            Input.ResetState();
            SetScreen(640, 1136);
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = Path.GetFullPath(dataPath);
            PlayerPrefs.Load();
        }

        public static void Frame(float dt = 1f / 60f)
        {
            Time.BeginFrame(dt);
            Input.BeginFrame();
            RunStarts();
            // Unlike Unity, which clamps a frame's deltaTime to Time.maximumDeltaTime, the whole
            // dt is taken. A 1-second frame with the default 0.02 step therefore runs 50
            // FixedUpdate steps.
            s_fixedAccumulator += Time.deltaTime;
            while (s_fixedAccumulator >= Time.fixedDeltaTime - 1e-5)
            {
                s_fixedAccumulator -= Time.fixedDeltaTime;
                float frameDelta = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                SendToRunning("FixedUpdate");
                onFixedStep?.Invoke();
                ResumeRoutines(Wait.Fixed);
                Time.deltaTime = frameDelta;
            }
            SendToRunning("Update");
            RunInvokes();
            ResumeRoutines(Wait.Frame);
            onAfterUpdate?.Invoke();
            SendToRunning("LateUpdate");
            onRender?.Invoke();
            // Objects destroyed with a delay are removed after onRender, so cameras still see them
            // this frame. Unity removes such objects after the Update loop and before rendering.
            RunDestroys();
            RunLoads();
            s_objects.RemoveAll(g => g.m_destroyed);
            s_components.RemoveAll(c => c.m_destroyed);
        }

        public static void Frames(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds * 60f); i < n; i++) Frame(1f / 60f);
        }

        public static void RegisterScene(string name, Action build) => s_scenes[name] = build;
        public static void LoadFirstScene(string name)
        {
            if (Registered(name)) LoadNow(name, LoadSceneMode.Single);
        }
        public static void RegisterAsset(string path, Object asset) => s_assets[path] = asset;

        // A GameObject kept outside the scene: no lifecycle, not found, survives loads; Instantiate gives live clones.
        public static GameObject NewPrefab(string name)
        {
            var go = new GameObject(name);
            MakeAsset(go);
            return go;
        }

        public static void SetTouches(params Touch[] touches) => Input.s_nextTouches = touches;
        public static Touch MakeTouch(int id, Vector2 pos, TouchPhase phase) => new Touch { fingerId = id, position = pos, phase = phase };
        public static void SetKeyUp(KeyCode key) => Input.s_nextKeysUp.Add(key);
        public static void SetGyro(Quaternion attitude) => Input.gyro.attitude = attitude;
        public static void SetScreen(int w, int h)
        {
            Screen.width = w;
            Screen.height = h;
            Screen.orientation = w > h ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
        }
        public static void SendFocus(bool focus) => SendToAll("OnApplicationFocus", focus);
        public static void SendPause(bool pause) => SendToAll("OnApplicationPause", pause);

        // All live (scene, not destroyed) components of type T, in the order they were added; inactive ones included.
        public static List<T> AllLive<T>()
        {
            var list = new List<T>();
            foreach (Component c in s_components) if (!c.m_destroyed && c is T t) list.Add(t);
            return list;
        }

        // ---- objects and lifecycle ----

        internal static void AddObject(GameObject go)
        {
            s_objects.Add(go);
            if (s_suspend > 0) s_pendingWake.Add(go);
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.m_gameObject = go;
            go.m_components.Add(c);
            if (!go.m_isAsset) s_components.Add(c);
        }

        internal static void Added(Component c)
        {
            GameObject go = c.m_gameObject;
            if (go.m_isAsset) return;
            if (s_suspend > 0) s_pendingWake.Add(go);
            else if (go.activeInHierarchy) Wake(c);
        }

        static void MakeAsset(GameObject root) => GameObject.Walk(root, go =>
        {
            go.m_isAsset = true;
            s_objects.Remove(go);
            foreach (Component c in go.m_components) s_components.Remove(c);
        });

        static void Wake(Component c)
        {
            if (!c.m_awoken && !c.m_destroyed) { c.m_awoken = true; Send(c, "Awake"); }
            if (!c.m_destroyed && !c.m_enableSent && c.IsEnabled && c.m_gameObject.activeInHierarchy) { c.m_enableSent = true; Send(c, "OnEnable"); }
        }

        static void WakeObject(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
                if (!go.m_destroyed && !go.m_isAsset && go.activeInHierarchy) Wake(c);
        }

        static void Disable(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
                if (c.m_enableSent) { c.m_enableSent = false; Send(c, "OnDisable"); }
            StopRoutines(r => r.owner.m_gameObject == go);
        }

        internal static void Suspend() => s_suspend++;
        internal static void Resume()
        {
            if (--s_suspend > 0) return;
            while (s_pendingWake.Count > 0)
            {
                GameObject[] batch = s_pendingWake.ToArray();
                s_pendingWake.Clear();
                foreach (GameObject go in batch) WakeObject(go);
            }
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            if (go.m_isAsset || go.m_destroyed) return;
            bool now = go.activeInHierarchy;
            if (now && !wasActive)
            {
                if (s_suspend > 0) GameObject.Walk(go, s_pendingWake.Add);
                else GameObject.Walk(go, WakeObject);
            }
            else if (!now && wasActive) GameObject.Walk(go, Disable);
        }

        internal static void Reparented(GameObject go, bool wasActive)
        {
            Transform parent = go.m_transform.m_parent;
            if (parent != null && parent.gameObject.m_isAsset && !go.m_isAsset) MakeAsset(go);
            else HierarchyChanged(go, wasActive);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            GameObject go = b.m_gameObject;
            if (go == null || go.m_isAsset || !b.m_awoken || !go.activeInHierarchy) return;
            if (b.m_enabled && !b.m_enableSent) { b.m_enableSent = true; Send(b, "OnEnable"); }
            else if (!b.m_enabled && b.m_enableSent) { b.m_enableSent = false; Send(b, "OnDisable"); }
        }

        static void RunStarts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (Component c in s_components.ToArray())
                    if (c.m_awoken && !c.m_started && !c.m_destroyed && c.IsEnabled && c.m_gameObject.activeInHierarchy)
                    {
                        c.m_started = any = true;
                        Send(c, "Start");
                    }
            }
        }

        static void SendToRunning(string message)
        {
            foreach (Component c in s_components.ToArray())
                if (c.m_started && !c.m_destroyed && c.IsEnabled && c.m_gameObject.activeInHierarchy) Send(c, message);
        }

        static void SendToAll(string message, bool value)
        {
            foreach (Component c in s_components.ToArray())
                if (c.m_awoken && !c.m_destroyed && c.m_gameObject.activeInHierarchy) Send(c, message, value, true);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj) s_destroyQueue.Add((obj, Time.s_time + t));
        }

        static void RunDestroys()
        {
            var due = s_destroyQueue.FindAll(d => d.due <= Time.s_time + 1e-5);
            s_destroyQueue.RemoveAll(d => d.due <= Time.s_time + 1e-5);
            foreach (var d in due) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            switch (obj)
            {
                case GameObject go:
                    if (!go.m_isAsset && go.activeInHierarchy) GameObject.Walk(go, Disable);
                    if (!go.m_isAsset) GameObject.Walk(go, g => { foreach (Component c in g.m_components.ToArray()) if (c.m_awoken && !c.m_destroyed) Send(c, "OnDestroy"); });
                    go.m_transform.m_parent?.m_children.Remove(go.m_transform);
                    GameObject.Walk(go, g => { g.m_destroyed = true; foreach (Component c in g.m_components) Forget(c); });
                    break;
                case Transform t when t == t.m_gameObject.m_transform:
                    Debug.LogError("Destroying the transform component is not permitted.");
                    break;
                case Component c:
                    if (c.m_enableSent) { c.m_enableSent = false; Send(c, "OnDisable"); }
                    if (c.m_awoken) Send(c, "OnDestroy");
                    c.m_gameObject.m_components.Remove(c);
                    Forget(c);
                    break;
                default:
                    if (obj is ScriptableObject) { Send(obj, "OnDisable"); Send(obj, "OnDestroy"); }
                    obj.m_destroyed = true;
                    break;
            }
        }

        static void Forget(Component c)
        {
            c.m_destroyed = true;
            s_invokes.RemoveAll(i => i.owner == c);
            StopRoutines(r => r.owner == c);
        }

        // ---- messages: found by name whatever their access, the most derived declaration winning ----

        static readonly Dictionary<(Type, string, bool), MethodInfo> s_methods = new Dictionary<(Type, string, bool), MethodInfo>();

        static MethodInfo FindMessage(Type type, string name, bool withArg)
        {
            if (s_methods.TryGetValue((type, name, withArg), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    int n = m.Name == name && !m.IsGenericMethodDefinition ? m.GetParameters().Length : -1;
                    if (n == 0 || (n == 1 && withArg)) { found = m; if (n == (withArg ? 1 : 0)) break; }
                }
            return s_methods[(type, name, withArg)] = found;
        }

        // Calls the message; returns what it returned. Exceptions are logged, as Unity does, and the frame goes on.
        internal static object CallMessage(Object target, string name, object arg, bool withArg, out bool found)
        {
            MethodInfo m = FindMessage(target.GetType(), name, withArg);
            found = m != null;
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        static bool Send(Object target, string name, object arg = null, bool withArg = false)
        {
            object result = CallMessage(target, name, arg, withArg, out bool found);
            if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            return found;
        }

        // Inactive objects receive no messages.
        internal static bool SendMessageTo(GameObject go, string method, object arg)
        {
            bool any = false;
            if (go.m_isAsset || !go.activeInHierarchy) return false;
            foreach (Component c in go.m_components.ToArray())
                if (!c.m_destroyed) any |= Send(c, method, arg, true);
            return any;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) =>
            s_invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.s_time + time, repeat = repeat });

        // A due invoke on an inactive object is not called (a repeating one keeps its schedule).
        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
                for (int n = 0; n < 1000 && e.due <= Time.s_time + 1e-5 && s_invokes.Contains(e); n++)
                {
                    if (e.repeat > 0) e.due += e.repeat;
                    else s_invokes.Remove(e);
                    if (!e.owner.m_gameObject.activeInHierarchy) continue;
                    CallMessage(e.owner, e.method, null, false, out bool found);
                    if (!found) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                }
        }

        // ---- scenes and assets ----

        static bool Registered(string name)
        {
            if (s_scenes.ContainsKey(name)) return true;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            return false;
        }

        internal static AsyncOperation QueueLoad(string name, LoadSceneMode mode)
        {
            if (!Registered(name)) return null;
            var op = new AsyncOperation();
            s_loads.Add((name, mode, op));
            return op;
        }

        static void RunLoads()
        {
            var loads = s_loads.ToArray();
            s_loads.Clear();
            foreach (var load in loads)
            {
                LoadNow(load.name, load.mode);
                load.op.Finish();
            }
        }

        static void LoadNow(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in s_objects.ToArray())
                    if (!go.m_destroyed && !go.m_keep && go.m_transform.m_parent == null) DestroyNow(go);
                s_activeScene = name;
            }
            Suspend();
            try { s_scenes[name](); }
            finally { Resume(); }
        }

        internal static Object LoadAsset(string path, Type type)
        {
            if (s_assets.TryGetValue(path, out Object asset))
                return type.IsInstanceOfType(asset) ? asset
                    : asset is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
            // A path that was never registered gives a cached blank placeholder for each path and
            // type pair, unlike Unity, where Resources.Load returns null for a missing asset.
            if (!s_placeholders.TryGetValue((path, type), out Object blank))
                s_placeholders[(path, type)] = blank = Placeholder(type, path.Substring(path.LastIndexOf('/') + 1));
            return blank;
        }

        internal static Object[] LoadAllAssets(string path, Type type)
        {
            var list = new List<Object>();
            foreach (var pair in s_assets)
                if ((pair.Key == path || pair.Key.StartsWith(path.TrimEnd('/') + "/")) && type.IsInstanceOfType(pair.Value)) list.Add(pair.Value);
            return list.ToArray();
        }

        // Missing art: a blank asset of the asked type (a prefab for GameObjects, components and untyped loads).
        static Object Placeholder(Type type, string name)
        {
            Object blank;
            if (type == typeof(Object) || type == typeof(GameObject)) blank = NewPrefab(name);
            else if (typeof(Component).IsAssignableFrom(type)) blank = NewPrefab(name).AddComponent(type);
            else if (typeof(ScriptableObject).IsAssignableFrom(type)) blank = ScriptableObject.CreateInstance(type);
            else blank = (Object)NewInstance(type);
            blank.name = name;
            return blank;
        }

        // The type's parameterless constructor (any access), or an uninitialized instance when it has none.
        internal static object NewInstance(Type type) =>
            type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
    }
}
