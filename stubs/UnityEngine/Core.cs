// Stand-in for Unity's core object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform), written for this project: objects, hierarchy and lifecycle as the game relies on them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class Object
    {
        static int nextId;
        readonly int instanceId = ++nextId;
        internal bool destroyed;
        internal string m_Name = "";

        public string name
        {
            get { return this is Component c && c.gameObject is GameObject go ? go.m_Name : m_Name; }
            set { if (this is Component c && c.gameObject is GameObject go) go.m_Name = value; else m_Name = value; }
        }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() { return instanceId; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, position, rotation);
        }

        public static void Destroy(Object obj, float t = 0f) { if (obj) Engine.DestroyLater(obj, t); }
        public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // For a child object this stub moves its whole root hierarchy to the DontDestroyOnLoad
            // scene, unlike Unity, which only accepts root GameObjects or components on them and
            // warns otherwise.
            if (go) Engine.MoveToDontDestroy(go.transform.root.gameObject);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go is T t) return t;
                foreach (Component c in go.components) if (c is T tc) return tc;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool awakened, enabledCalled, started;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        public bool CompareTag(string t) { return m_GameObject.CompareTag(t); }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        internal virtual bool IsEnabled { get { return true; } }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_GameObject != null && m_GameObject.activeInHierarchy)
                {
                    if (value) Engine.Activate(this); else Engine.Deactivate(this);
                }
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
        internal override bool IsEnabled { get { return m_Enabled; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        /// <summary>
        /// This stub starts the coroutine even when the GameObject is inactive, unlike Unity, which
        /// refuses with an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal SceneData scene;
        internal bool m_Active = true;
        private Transform m_Transform;
        private string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            m_Name = name;
            SetTransform(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            scene = Engine.CreationTarget;
            scene.roots.Add(this);
            Engine.Register(this);
            foreach (Type t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        internal void SetTransform(Transform t)
        {
            t.m_GameObject = this;
            m_Transform = t;
            components.Insert(0, t);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is stored here, and a tag that is not defined just matches nothing, unlike
        /// Unity, which throws when an undefined tag is set and logs an error when CompareTag gets
        /// one.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }
        /// <summary>
        /// Any int is stored here, unlike Unity, which only accepts layers 0 to 31 and logs an
        /// error otherwise.
        /// </summary>
        public int layer { get; set; }
        public bool CompareTag(string t) { return m_Tag == t; }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy
        {
            get { return m_Active && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
        }
        internal bool isAsset { get { return scene != null && scene.isAssets; } }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (was != activeInHierarchy) Engine.Propagate(this, !was);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, found, includeInactive);
            return found.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> found, bool includeInactive)
        {
            found.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform.children)
                if (includeInactive || child.gameObject.m_Active) Collect(child.gameObject, found, includeInactive);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            Component c = (Component)Activator.CreateInstance(type, true);
            AttachComponent(c);
            if (activeInHierarchy) Engine.Activate(c);
            return c;
        }
        internal void AttachComponent(Component c)
        {
            c.m_GameObject = this;
            components.Add(c);
            Engine.Register(c);
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        /// <summary>
        /// A tag that is not defined gives an empty result in this stub, unlike Unity, which
        /// throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.LiveObjects().Where(go => go.CompareTag(tag)).ToArray();
        }
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();
        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] internal Vector3 m_LocalScale = Vector3.one;

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
        public int childCount { get { return children.Count; } }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == m_Parent) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            GameObject go = gameObject;
            bool was = go.activeInHierarchy;
            if (m_Parent != null) m_Parent.children.Remove(this); else go.scene.roots.Remove(go);
            m_Parent = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
                Engine.SetScene(go, newParent.gameObject.scene);
            }
            else go.scene.roots.Add(go);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = newParent != null ? newParent.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (was != go.activeInHierarchy) Engine.Propagate(go, !was);
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public Transform Find(string path)
        {
            Transform cur = this;
            foreach (string part in path.Split('/'))
            {
                cur = cur.children.FirstOrDefault(c => c.gameObject.m_Name == part);
                if (cur == null) return null;
            }
            return cur;
        }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }
        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }

        /// <summary>
        /// Scales by lossyScale and then rotates. This matches Unity's transform matrix only while
        /// no rotated parent has non-uniform scale. Under such a parent, Unity's result includes
        /// the skew the parent causes.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }

        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }
        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
            if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }
    }

    /// <summary>
    /// These four values are stored independently, with no anchors or pivot. In Unity, offsetMin
    /// and offsetMax are derived from sizeDelta, anchoredPosition, anchors and pivot, so setting
    /// one changes the others.
    /// </summary>
    public class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        [SerializeField] private Vector2 m_AnchoredPosition;
        [SerializeField] private Vector2 m_OffsetMin;
        [SerializeField] private Vector2 m_OffsetMax;
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
        public Vector2 anchoredPosition { get { return m_AnchoredPosition; } set { m_AnchoredPosition = value; } }
        public Vector2 offsetMin { get { return m_OffsetMin; } set { m_OffsetMin = value; } }
        public Vector2 offsetMax { get { return m_OffsetMax; } set { m_OffsetMax = value; } }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeTime;
        internal int resumeFrame;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Action activate;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
