// Stand-in for Unity's Time, Input, Screen and trigger physics, written for this project: the player
// program feeds frames and typed input; boxes that begin to overlap get OnTriggerEnter.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Time moves only by the step the player program passes to Advance, and input comes from calls
    /// such as PressKey and Touch rather than from devices. Keys and touches given between frames
    /// become down or up only once BeginFrame runs. Physics.Step tests every pair of enabled box
    /// colliders and sends OnTriggerEnter both ways when a pair starts to overlap.
    /// </summary>
    public static class Time
    {
        static float scale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Unity smooths this over recent frames; this stub returns the plain deltaTime.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * scale;
            time += deltaTime;
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Input as the player program types it: keys held, and one touch that is also mouse button 0.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), nextDown = new HashSet<KeyCode>();
        static bool touching, touchDown, touchUp, nextTouchDown, nextTouchUp;
        static Vector3 position, nextPosition, lastPosition;
        static TouchPhase phase;

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool anyKey { get { return held.Count > 0 || touching; } }
        public static Vector3 mousePosition { get { return position; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && touchDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && touchUp; }
        public static int touchCount { get { return touching || touchUp ? 1 : 0; } }
        public static Touch GetTouch(int index)
        {
            if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
            return new Touch { fingerId = 0, position = position, phase = phase };
        }

        public static float GetAxis(string axisName)
        {
            // Only "Mouse Y" gives a value here: the touch's vertical move since last frame times
            // 0.1. Any other name gives 0, where Unity reads the axes set up in its Input Manager.
            if (axisName == "Mouse Y") return (position.y - lastPosition.y) * 0.1f;
            return 0f;
        }

        public static void PressKey(KeyCode key) { if (held.Add(key)) nextDown.Add(key); }
        public static void ReleaseKey(KeyCode key) { held.Remove(key); }
        public static void Touch(float x, float y)
        {
            nextPosition = new Vector3(x, y, 0f);
            if (!touching) nextTouchDown = true;
            touching = true;
        }
        public static void Untouch()
        {
            if (touching) nextTouchUp = true;
            touching = false;
        }

        internal static void BeginFrame()
        {
            down = nextDown;
            nextDown = new HashSet<KeyCode>();
            touchDown = nextTouchDown; touchUp = nextTouchUp;
            nextTouchDown = nextTouchUp = false;
            lastPosition = touchDown ? nextPosition : position;
            phase = touchDown ? TouchPhase.Began : touchUp ? TouchPhase.Ended : nextPosition != position ? TouchPhase.Moved : TouchPhase.Stationary;
            position = nextPosition;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// In Unity the screen size is read-only; here it can be set, and it starts at 2048 by
        /// 1536.
        /// </summary>
        public static int width { get; set; } = 2048;
        public static int height { get; set; } = 1536;
        public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        /// <summary>
        /// This is true by default here; in Unity a new collider is not a trigger.
        /// </summary>
        public bool isTrigger = true;
        internal virtual bool WorldBox(out Vector3 center, out Vector3 half) { center = half = Vector3.zero; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override bool WorldBox(out Vector3 c, out Vector3 half)
        {
            c = transform.TransformPoint(center);
            Vector3 s = Vector3.Scale(transform.lossyScale, size);
            half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
            return half.x > 0f && half.y > 0f && half.z > 0f;
        }
    }

    public class Rigidbody : Component
    {
        public float maxAngularVelocity = 7f;
        public float angularDrag = 0.05f;
        public Vector3 angularVelocity;

        public void AddRelativeTorque(float x, float y, float z, ForceMode mode = ForceMode.Force)
        {
            Vector3 torque = transform.rotation * new Vector3(x, y, z);
            float step = mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? 1f : Time.deltaTime;
            angularVelocity = angularVelocity + torque * step;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }

        void Update()
        {
            angularVelocity = angularVelocity * Math.Max(0f, 1f - angularDrag * Time.deltaTime);
            float degrees = angularVelocity.magnitude * Time.deltaTime * Mathf.Rad2Deg;
            if (degrees > 0f) transform.Rotate(angularVelocity.normalized * degrees, Space.World);
        }
    }

    internal static class Physics
    {
        static HashSet<long> touching = new HashSet<long>();

        /// <summary>
        /// Unlike Unity, neither collider needs a Rigidbody, only boxes are tested, and
        /// OnTriggerStay and OnTriggerExit are never sent.
        /// </summary>
        internal static void Step()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject go in Engine.LiveObjects())
                foreach (Component c in go.components)
                    if (c is Collider col && col.enabled) colliders.Add(col);
            Vector3[] centers = new Vector3[colliders.Count], halves = new Vector3[colliders.Count];
            bool[] solid = new bool[colliders.Count];
            for (int i = 0; i < colliders.Count; i++) solid[i] = colliders[i].WorldBox(out centers[i], out halves[i]);
            HashSet<long> now = new HashSet<long>();
            List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < colliders.Count; i++)
            {
                if (!solid[i]) continue;
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (!solid[j] || colliders[i].gameObject == colliders[j].gameObject) continue;
                    Vector3 d = centers[i] - centers[j], h = halves[i] + halves[j];
                    if (Math.Abs(d.x) >= h.x || Math.Abs(d.y) >= h.y || Math.Abs(d.z) >= h.z) continue;
                    int a = colliders[i].GetInstanceID(), b = colliders[j].GetInstanceID();
                    long key = ((long)Math.Min(a, b) << 32) | (uint)Math.Max(a, b);
                    now.Add(key);
                    if (!touching.Contains(key)) entered.Add(new KeyValuePair<Collider, Collider>(colliders[i], colliders[j]));
                }
            }
            touching = now;
            foreach (var pair in entered)
            {
                Notify(pair.Key, pair.Value);
                Notify(pair.Value, pair.Key);
            }
        }

        static void Notify(Collider self, Collider other)
        {
            if (!self || !self.gameObject.activeInHierarchy) return;
            foreach (Component c in self.gameObject.components.ToList())
                if (c is Behaviour b && b.isActiveAndEnabled) Engine.Send(c, "OnTriggerEnter", other);
        }
    }
}
