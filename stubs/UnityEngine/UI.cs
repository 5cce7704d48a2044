// Stand-in for Unity's event and UI modules (UnityEngine.Events, UnityEngine.UI), written for this project: keeps state, draws nothing.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A call set up in the scene (the inspector's list): a method, by name, on an object.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public bool hasArgument;
        public int intArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        // Scene-set calls: copied by Instantiate, targets inside the clone re-pointed to it.
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        // Calls added by code at run time: not copied by Instantiate.
        private List<Delegate> m_RuntimeCalls;

        private List<PersistentCall> PersistentCalls
        {
            get { return m_PersistentCalls ?? (m_PersistentCalls = new List<PersistentCall>()); }
        }

        private List<Delegate> RuntimeCalls
        {
            get { return m_RuntimeCalls ?? (m_RuntimeCalls = new List<Delegate>()); }
        }

        protected void AddRuntime(Delegate call)
        {
            if (call != null) RuntimeCalls.Add(call);
        }

        protected void RemoveRuntime(Delegate call)
        {
            if (call == null || m_RuntimeCalls == null) return;
            m_RuntimeCalls.RemoveAll(d => d.Equals(call));
        }

        protected void AddPersistent(Delegate call, bool hasArgument, int argument)
        {
            if (call == null) throw new ArgumentNullException(nameof(call));
            // A delegate made from another delegate stands for that one.
            while (call.Target is Delegate inner && inner.GetInvocationList().Length == 1) call = inner;
            Object target = call.Target as Object;
            if (ReferenceEquals(target, null))
                throw new ArgumentException("A persistent listener must be an instance method of a UnityEngine.Object.", nameof(call));
            PersistentCalls.Add(new PersistentCall
            {
                target = target,
                methodName = call.Method.Name,
                hasArgument = hasArgument,
                intArgument = argument
            });
        }

        /// <summary>Runs the scene-set calls, then a snapshot of the runtime calls.</summary>
        protected void InvokeAll(Action<Delegate> runRuntimeCall)
        {
            if (m_PersistentCalls != null)
            {
                foreach (PersistentCall pc in m_PersistentCalls.ToArray())
                {
                    if (pc == null || !pc.target || string.IsNullOrEmpty(pc.methodName)) continue;
                    RunPersistent(pc);
                }
            }

            if (m_RuntimeCalls != null)
            {
                foreach (Delegate d in m_RuntimeCalls.ToArray())
                    runRuntimeCall(d);
            }
        }

        private static void RunPersistent(PersistentCall pc)
        {
            MethodInfo method = FindMethod(pc.target.GetType(), pc.methodName, pc.hasArgument);
            if (method == null)
            {
                Debug.LogError("Invalid method " + pc.methodName + " on " + pc.target.GetType().Name + " for a persistent listener");
                return;
            }
            object[] args = pc.hasArgument ? new object[] { pc.intArgument } : Array.Empty<object>();
            method.Invoke(pc.target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        private static MethodInfo FindMethod(Type type, string name, bool intArgument)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (!intArgument && ps.Length == 0) return m;
                    if (intArgument && ps.Length == 1 && ps[0].ParameterType == typeof(int)) return m;
                }
            }
            return null;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddRuntime(call); }

        public void RemoveListener(UnityAction call) { RemoveRuntime(call); }

        /// <summary>Stub only: records a scene-set call (target object and method name), as the inspector would.</summary>
        public void AddPersistentListener(UnityAction call) { AddPersistent(call, false, 0); }

        /// <summary>Stub only: records a scene-set call with a fixed int argument.</summary>
        public void AddPersistentListener(UnityAction<int> call, int argument) { AddPersistent(call, true, argument); }

        public void Invoke()
        {
            InvokeAll(d => ((UnityAction)d)());
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddRuntime(call); }

        public void RemoveListener(UnityAction<T0> call) { RemoveRuntime(call); }

        public void Invoke(T0 arg0)
        {
            InvokeAll(d => ((UnityAction<T0>)d)(arg0));
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        // The canvas renderer's alpha, moved by CrossFadeAlpha; run-time state.
        private float m_CanvasAlpha = 1f;
        private bool m_CanvasAlphaSet;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        /// <summary>Stub only: the alpha CrossFadeAlpha works on (Unity keeps it in the CanvasRenderer), 1 until faded.</summary>
        public float canvasAlpha
        {
            get { return m_CanvasAlphaSet ? m_CanvasAlpha : 1f; }
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            Fades.Start(this, alpha, duration, ignoreTimeScale);
        }

        private void SetCanvasAlpha(float a)
        {
            m_CanvasAlpha = a;
            m_CanvasAlphaSet = true;
        }

        /// <summary>Runs every cross-fade, once a frame, from an engine ticker.</summary>
        private static class Fades
        {
            private sealed class Fade
            {
                public Graphic graphic;
                public float from, to, duration, elapsed;
                public bool unscaled;
            }

            private static readonly List<Fade> active = new List<Fade>();
            private static bool registered;

            public static void Start(Graphic g, float alpha, float duration, bool unscaled)
            {
                active.RemoveAll(f => ReferenceEquals(f.graphic, g));
                if (duration <= 0f)
                {
                    g.SetCanvasAlpha(alpha);
                    return;
                }
                if (!registered)
                {
                    registered = true;
                    Engine.AddTicker(Tick);
                }
                active.Add(new Fade { graphic = g, from = g.canvasAlpha, to = alpha, duration = duration, unscaled = unscaled });
            }

            private static void Tick()
            {
                foreach (Fade f in active.ToArray())
                {
                    if (!f.graphic)
                    {
                        active.Remove(f);
                        continue;
                    }
                    f.elapsed += f.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                    float t = f.elapsed >= f.duration ? 1f : f.elapsed / f.duration;
                    f.graphic.SetCanvasAlpha(f.from + (f.to - f.from) * t);
                    if (t >= 1f) active.Remove(f);
                }
            }
        }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
    }

    [Serializable]
    public struct ColorBlock
    {
        [SerializeField] private Color m_NormalColor;
        [SerializeField] private Color m_HighlightedColor;
        [SerializeField] private Color m_PressedColor;
        [SerializeField] private Color m_DisabledColor;
        [SerializeField] private float m_ColorMultiplier;
        [SerializeField] private float m_FadeDuration;

        public Color normalColor { get { return m_NormalColor; } set { m_NormalColor = value; } }
        public Color highlightedColor { get { return m_HighlightedColor; } set { m_HighlightedColor = value; } }
        public Color pressedColor { get { return m_PressedColor; } set { m_PressedColor = value; } }
        public Color disabledColor { get { return m_DisabledColor; } set { m_DisabledColor = value; } }
        public float colorMultiplier { get { return m_ColorMultiplier; } set { m_ColorMultiplier = value; } }
        public float fadeDuration { get { return m_FadeDuration; } set { m_FadeDuration = value; } }

        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    normalColor = Color.white,
                    highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f),
                    pressedColor = new Color(0.78f, 0.78f, 0.78f, 1f),
                    disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f),
                    colorMultiplier = 1f,
                    fadeDuration = 0.1f
                };
            }
        }
    }

    public class Selectable : Behaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private ColorBlock m_Colors = ColorBlock.defaultColorBlock;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public ColorBlock colors
        {
            get { return m_Colors; }
            set { m_Colors = value; }
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick ?? (m_OnClick = new ButtonClickedEvent()); }
            set { m_OnClick = value; }
        }

        /// <summary>Stub only: a tap. Invokes onClick when the button is active, enabled and interactable; tells whether it did.</summary>
        public bool Press()
        {
            if (!isActiveAndEnabled || !interactable) return false;
            onClick.Invoke();
            return true;
        }
    }
}
