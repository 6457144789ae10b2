// Stand-in for UnityEngine.Events and UnityEngine.UI: events with persistent listeners (target +
// method name + optional argument, as the Unity editor stores them) and run-time listeners, and the
// UI components the game uses. A disabled Button or one on an inactive object does not react to a
// click; setting a Toggle's isOn to a new value fires onValueChanged. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method;
        public object argument;
    }

    public abstract class UnityEventBase
    {
        internal readonly List<PersistentCall> persistentCalls = new List<PersistentCall>();

        /// <summary>Host: a listener as the editor stores it; the method is looked up by name when invoked.</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            persistentCalls.Add(new PersistentCall { target = target, method = methodName, argument = argument });
        }

        /// <summary>Persistent listeners first; a dynamic argument goes to a one-parameter method with no fixed argument.</summary>
        protected void InvokePersistent(object[] dynamicArgs)
        {
            foreach (PersistentCall call in persistentCalls.ToArray()) {
                if (call.target == null) {
                    continue;
                }
                MethodInfo m = EngineHost.FindMethod(call.target.GetType(), call.method);
                if (m == null) {
                    throw new MissingMethodException(call.target.GetType().Name, call.method);
                }
                int count = m.GetParameters().Length;
                object[] args = count == 0 ? null : call.argument != null ? new[] { call.argument } : dynamicArgs;
                m.Invoke(call.target, args);
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            InvokePersistent(null);
            foreach (UnityAction call in listeners.ToArray()) {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> call in listeners.ToArray()) {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine
{
    public partial class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.UI
{
    public partial class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public partial class Text : Graphic
    {
        [SerializeField]
        string textValue = "";

        public string text { get { return textValue; } set { textValue = value ?? ""; } }
    }

    public partial class Image : Graphic
    {
        public Sprite sprite;
    }

    public partial class Selectable : Behaviour
    {
        public bool interactable = true;

        internal virtual void Press()
        {
        }
    }

    public partial class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        ButtonClickedEvent onClickEvent = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return onClickEvent; } set { onClickEvent = value; } }

        internal override void Press()
        {
            onClickEvent.Invoke();
        }
    }

    public partial class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField]
        bool isOnValue;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn {
            get { return isOnValue; }
            set {
                if (isOnValue != value) {
                    isOnValue = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        internal override void Press()
        {
            isOn = !isOn;
        }
    }

    public partial class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1f;
        [SerializeField]
        float sliderValue;

        /// <summary>
        /// Only clamps; Unity's Slider also invokes its onValueChanged event when the value
        /// changes, and this stub has no such event.
        /// </summary>
        public float value { get { return sliderValue; } set { sliderValue = Mathf.Clamp(value, minValue, maxValue); } }
    }

    [Serializable]
    public class RectOffset
    {
        public int left;
        public int right;
        public int top;
        public int bottom;
    }

    public partial class LayoutGroup : Behaviour
    {
        public RectOffset padding = new RectOffset();
    }

    public partial class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }
}

namespace TMPro
{
    public partial class TMP_Text : UnityEngine.UI.Graphic
    {
        [UnityEngine.SerializeField]
        string textValue = "";

        public string text { get { return textValue; } set { textValue = value ?? ""; } }
    }

    public partial class TextMeshProUGUI : TMP_Text
    {
    }
}
