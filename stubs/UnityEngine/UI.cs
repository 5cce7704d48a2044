// Stand-in for Unity's event and UI modules (UnityEngine.Events, UnityEngine.UI), written for this project: keeps state, draws nothing.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // A call set up in the scene (the inspector's list): a method, by name, on an object.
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
        private readonly List<Delegate> m_RuntimeCalls = new List<Delegate>();

        protected void AddRuntime(Delegate call)
        {
            m_RuntimeCalls.Add(call);
        }

        protected void RemoveRuntime(Delegate call)
        {
            m_RuntimeCalls.RemoveAll(d => d.Equals(call));
        }

        protected void AddPersistent(Delegate call, bool hasArgument, int argument)
        {
            m_PersistentCalls.Add(new PersistentCall
            {
                target = call.Target as Object,
                methodName = call.Method.Name,
                hasArgument = hasArgument,
                intArgument = argument
            });
        }

        // Runs the scene-set calls whose target still lives, then a snapshot of the runtime calls.
        protected void InvokeAll(Action<Delegate> runRuntimeCall)
        {
            foreach (PersistentCall pc in m_PersistentCalls)
                if (pc.target) RunPersistent(pc);

            foreach (Delegate d in m_RuntimeCalls.ToArray())
                runRuntimeCall(d);
        }

        private static void RunPersistent(PersistentCall pc)
        {
            MethodInfo method = FindMethod(pc.target.GetType(), pc.methodName, pc.hasArgument);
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

        // Stub only: records a scene-set call (target object and method name), as the inspector would.
        public void AddPersistentListener(UnityAction call) { AddPersistent(call, false, 0); }

        // Stub only: records a scene-set call with a fixed int argument.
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

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        // Fades the canvas renderer's alpha, which nothing here draws or reads.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        public float fillAmount { get; set; }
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

        public Color normalColor { get { return m_NormalColor; } set { m_NormalColor = value; } }

        public static ColorBlock defaultColorBlock
        {
            get { return new ColorBlock { normalColor = Color.white }; }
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
            get { return m_OnClick; }
        }

        // Stub only: a tap. Invokes onClick when the button is active, enabled and interactable; tells whether it did.
        public bool Press()
        {
            if (!isActiveAndEnabled || !interactable) return false;
            onClick.Invoke();
            return true;
        }
    }
}
