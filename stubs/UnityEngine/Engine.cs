// Stand-in for Unity's player loop, scene manager and Instantiate, written for this project: runs the
// lifecycle messages, Invoke, coroutines and scene loads frame by frame, and clones hierarchies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        public string name;
        public int buildIndex;
        public bool isAssets;
        public readonly List<GameObject> roots = new List<GameObject>();
    }

    /// <summary>The player's side of the engine: scenes by build index, the frame loop and prefab assets.</summary>
    public static class Engine
    {
        class InvokeEntry { public MonoBehaviour owner; public string method; public float time; public float repeat; }
        class PendingLoad { public int index; public LoadSceneMode mode; public AsyncOperation op; }

        static readonly Dictionary<int, KeyValuePair<string, Action>> builds = new Dictionary<int, KeyValuePair<string, Action>>();
        static readonly SceneData assets = new SceneData { name = "Assets", buildIndex = -1, isAssets = true };
        static readonly SceneData dontDestroy = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1 };
        static readonly SceneData untitled = new SceneData { name = "Untitled", buildIndex = -1 };
        static readonly List<SceneData> loaded = new List<SceneData> { untitled };
        static SceneData active = untitled;
        static SceneData building;
        static readonly List<Component> pendingAwake = new List<Component>();

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> behaviours = new List<Component>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Action> tickers = new List<Action>();
        static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<PendingLoad> loads = new List<PendingLoad>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal static SceneData CreationTarget { get { return building ?? active; } }
        internal static SceneData Active { get { return active; } }

        /// <summary>Registers a scene of the build settings: its index, name and the code that builds its objects.</summary>
        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            builds[buildIndex] = new KeyValuePair<string, Action>(name, build);
        }

        /// <summary>Objects created inside this scope are prefab assets: never updated and never found.</summary>
        public static IDisposable Assets() { return new Scope(assets); }

        /// <summary>Roots of every loaded scene, the DontDestroyOnLoad scene last, in hierarchy order.</summary>
        public static IEnumerable<GameObject> Roots()
        {
            return loaded.Concat(new[] { dontDestroy }).SelectMany(s => s.roots.ToList()).Where(g => g);
        }

        sealed class Scope : IDisposable
        {
            readonly SceneData previous;
            public Scope(SceneData target) { previous = building; building = target; }
            public void Dispose() { building = previous; }
        }

        internal static void AddTicker(Action tick) { tickers.Add(tick); }

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static void Register(Component c)
        {
            if (c is Transform) return;
            behaviours.Add(c);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return objects.ToList().Where(g => !g.destroyed && !g.isAsset && g.activeInHierarchy);
        }

        internal static void SetScene(GameObject go, SceneData scene)
        {
            go.scene = scene;
            foreach (Transform child in go.transform.children) SetScene(child.gameObject, scene);
        }

        internal static void MoveToDontDestroy(GameObject root)
        {
            if (root.scene == dontDestroy || root.isAsset) return;
            root.scene.roots.Remove(root);
            dontDestroy.roots.Add(root);
            SetScene(root, dontDestroy);
        }

        // Lifecycle ------------------------------------------------------------------------------

        internal static void Activate(Component c)
        {
            if (c.destroyed || c.gameObject.isAsset) return;
            if (building != null) { pendingAwake.Add(c); return; }
            if (!c.awakened)
            {
                c.awakened = true;
                Send(c, "Awake");
            }
            if (!c.enabledCalled && c.IsEnabled && c.gameObject.activeInHierarchy && !c.destroyed)
            {
                c.enabledCalled = true;
                Send(c, "OnEnable");
            }
        }

        internal static void Deactivate(Component c)
        {
            if (!c.enabledCalled) return;
            c.enabledCalled = false;
            Send(c, "OnDisable");
        }

        /// <summary>Runs Awake/OnEnable or OnDisable through a subtree whose active-in-hierarchy state changed.</summary>
        internal static void Propagate(GameObject go, bool nowActive)
        {
            foreach (Component c in go.components.ToList())
            {
                if (nowActive && !go.activeInHierarchy) return;
                if (nowActive) Activate(c);
                else
                {
                    Deactivate(c);
                    if (c is MonoBehaviour mb) StopCoroutines(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.m_Active) Propagate(child.gameObject, nowActive);
        }

        static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        internal static bool Send(Object target, string name, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null || m.GetParameters().Length != args.Length) return false;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(target.GetType().Name + "." + name, e.InnerException); }
            return true;
        }

        internal static void Report(string where, Exception e)
        {
            Console.Error.WriteLine("Exception in " + where + ": " + e);
        }

        static bool Runs(Component c)
        {
            return !c.destroyed && c.IsEnabled && c.gameObject.activeInHierarchy && !c.gameObject.isAsset && c.awakened;
        }

        // Frames ---------------------------------------------------------------------------------

        /// <summary>Loads scene 0, as the player does at launch.</summary>
        public static void Start()
        {
            DoLoad(0, LoadSceneMode.Single);
        }

        /// <summary>Runs one frame of dt seconds (unscaled).</summary>
        public static void Step(float dt)
        {
            Time.Advance(dt);
            Input.BeginFrame();
            foreach (Component c in behaviours.ToList())
                if (!c.started && Runs(c)) { c.started = true; Send(c, "Start"); }
            Physics.Step();
            // Only Start, Update and OnGUI are sent to behaviours in this loop, so LateUpdate,
            // which Unity sends after every Update, never runs.
            foreach (Component c in behaviours.ToList())
                if (c.started && Runs(c)) Send(c, "Update");
            RunInvokes();
            RunCoroutines();
            foreach (Action tick in tickers.ToList())
            {
                try { tick(); } catch (Exception e) { Report("ticker", e); }
            }
            GUI.BeginFrame();
            // OnGUI is sent once per frame here, unlike Unity, which sends it once per GUI event,
            // at least a layout pass and a repaint pass each frame.
            foreach (Component c in behaviours.ToList())
                if (c.started && Runs(c)) Send(c, "OnGUI");
            RunDestroys();
            RunLoads();
            behaviours.RemoveAll(c => c.destroyed);
            objects.RemoveAll(g => g.destroyed);
        }

        // Invoke ---------------------------------------------------------------------------------

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(e => e.owner == (Object)owner && (method == null || e.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToList())
            {
                if (!invokes.Contains(e)) continue;
                if (e.owner.destroyed) { invokes.Remove(e); continue; }
                if (Time.time < e.time) continue;
                if (e.repeat > 0f) e.time += e.repeat; else invokes.Remove(e);
                Send(e.owner, e.method);
            }
        }

        // Coroutines -----------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Resume(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines) if (co.owner == (Object)owner) co.done = true;
        }

        static bool Ready(Coroutine co)
        {
            object w = co.waitingOn;
            if (w is WaitForSeconds) return Time.time >= co.resumeTime;
            if (w is AsyncOperation op) return op.isDone;
            if (w is Coroutine inner) return inner.done;
            return Time.frameCount >= co.resumeFrame;
        }

        static void Resume(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(co.owner.GetType().Name + " coroutine", e); co.done = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                object w = top.Current;
                if (w is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitingOn = w;
                co.resumeFrame = Time.frameCount + 1;
                if (w is WaitForSeconds ws) co.resumeTime = Time.time + ws.seconds;
                return;
            }
            co.done = true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.owner.destroyed) { co.done = true; continue; }
                if (Ready(co)) Resume(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // Destroy --------------------------------------------------------------------------------

        internal static void DestroyLater(Object obj, float delay)
        {
            toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void RunDestroys()
        {
            foreach (var pair in toDestroy.ToList())
            {
                if (Time.time < pair.Value) continue;
                toDestroy.Remove(pair);
                if (pair.Key) DestroyNow(pair.Key);
            }
        }

        /// <summary>
        /// A Transform passed here only gets its destroyed flag, so it then compares equal to null
        /// while its GameObject lives on, unlike Unity, which refuses to destroy a Transform and
        /// logs an error.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Propagate(go, false);
                Transform t = go.transform;
                if (t.m_Parent != null) t.m_Parent.children.Remove(t); else go.scene.roots.Remove(go);
                t.m_Parent = null;
                MarkDestroyed(go);
            }
            else if (obj is Component c && !(obj is Transform))
            {
                Deactivate(c);
                // OnDestroy is sent here even to a component that was never awakened, unlike
                // Unity, which only sends it to components that were active before, as
                // MarkDestroyed does for whole GameObjects.
                Send(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList()) MarkDestroyed(child.gameObject);
            foreach (Component c in go.components)
            {
                if (c.awakened) Send(c, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
        }

        // Scenes ---------------------------------------------------------------------------------

        internal static string SceneName(int index)
        {
            return builds.ContainsKey(index) ? builds[index].Key : null;
        }

        internal static AsyncOperation QueueLoad(int index, LoadSceneMode mode, bool async)
        {
            if (!builds.ContainsKey(index)) throw new ArgumentException("Scene with build index " + index + " is not in the build settings");
            AsyncOperation op = new AsyncOperation();
            loads.Add(new PendingLoad { index = index, mode = mode, op = async ? op : null });
            return op;
        }

        static void RunLoads()
        {
            foreach (PendingLoad load in loads.ToList())
            {
                AsyncOperation op = load.op;
                // An async load gains a fixed 0.3 of progress per frame, clamped at 0.9. Over
                // three frames it goes 0, 0.3, 0.6, 0.9, and the scene loads on a later frame once
                // allowSceneActivation is true. Unity reports the real loading progress instead.
                if (op != null && op.progress < 0.9f) { op.progress = Math.Min(0.9f, op.progress + 0.3f); continue; }
                if (op != null && !op.allowSceneActivation) continue;
                loads.Remove(load);
                DoLoad(load.index, load.mode);
                if (op != null) { op.progress = 1f; op.isDone = true; }
            }
        }

        static void DoLoad(int index, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData s in loaded.ToList()) Unload(s);
            }
            SceneData scene = new SceneData { name = builds[index].Key, buildIndex = index };
            loaded.Add(scene);
            if (mode == LoadSceneMode.Single || active == untitled) active = scene;
            using (new Scope(scene))
            {
                try { builds[index].Value(); }
                catch (Exception e) { Report("building scene " + scene.name, e); }
            }
            List<Component> awake = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (Component c in awake) if (c.gameObject.activeInHierarchy) Activate(c);
        }

        internal static void Unload(SceneData scene)
        {
            foreach (GameObject root in scene.roots.ToList()) if (root) DestroyNow(root);
            loaded.Remove(scene);
            if (active == scene) active = loaded.LastOrDefault() ?? untitled;
        }

        internal static SceneData FindLoaded(string name) { return loaded.FirstOrDefault(s => s.name == name); }
    }

    /// <summary>Object.Instantiate: copies a hierarchy and its serialized fields as Unity does.</summary>
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        public static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, map);
            clone.m_Name = source.m_Name + "(Clone)";
            clone.scene.roots.Remove(clone);
            clone.scene = Engine.CreationTarget;
            clone.scene.roots.Add(clone);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Transform t) CopyFields(t, pair.Value, map);
            if (parent != null) clone.transform.SetParent(parent, position.HasValue);
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            if (clone.activeInHierarchy) Engine.Propagate(clone, true);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.m_Name,
                source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.m_Active = source.m_Active;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                go.scene.roots.Remove(childCopy);
                childCopy.transform.m_Parent = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue(type, out fields)) return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (Serializable(f.FieldType)) list.Add(f);
                }
            }
            fields = list.ToArray();
            fieldCache[type] = fields;
            return fields;
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsGenericType || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface) return false;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Namespace != null && t.Namespace.StartsWith("UnityEngine"));
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(Copy(item, map));
                return copy;
            }
            object instance;
            try { instance = Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { instance = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
            CopyFields(value, instance, map);
            return instance;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal SceneData data;
        public string name { get { return data != null ? data.name : null; } }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { data = Engine.Active }; }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Engine.QueueLoad(sceneBuildIndex, mode, false);
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return Engine.QueueLoad(sceneBuildIndex, mode, true);
        }
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            SceneData scene = Engine.FindLoaded(sceneName);
            // The scene is unloaded at once and an already finished operation is returned, even
            // for a name that matches no loaded scene, unlike Unity, which unloads over later
            // frames.
            if (scene != null) Engine.Unload(scene);
            return new AsyncOperation { isDone = true, progress = 1f };
        }
    }
}
