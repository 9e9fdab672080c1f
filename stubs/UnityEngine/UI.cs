// Stand-in for the Unity engine's UnityEngine.Events and UnityEngine.UI: events with listeners
// (the host adds the listeners that the inspector held) and the UI components' plain state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract partial class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();
        protected void InvokeAll(params object[] args)
        {
            foreach (var l in listeners.ToArray())
            {
                try { l.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException e) { Engine.LogException(e.InnerException); }
            }
        }
        internal UnityEventBase CloneRemapped(IDictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var l in listeners)
                copy.listeners.Add(l.Target != null && map.TryGetValue(l.Target, out var t) ? Delegate.CreateDelegate(l.GetType(), t, l.Method) : l);
            return copy;
        }
    }
    [Serializable]
    public partial class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => InvokeAll();
    }
    [Serializable]
    public partial class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) => InvokeAll(arg0);
    }
    [Serializable]
    public partial class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => listeners.Add(call);
        public void Invoke(T0 arg0, T1 arg1) => InvokeAll(arg0, arg1);
    }
}

namespace UnityEngine
{
    public sealed partial class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
    }
    public partial class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public abstract partial class Graphic : Behaviour
    {
        public Color color = Color.white;
    }
    public abstract partial class MaskableGraphic : Graphic { }
    public partial class Text : MaskableGraphic
    {
        /// <summary>
        /// A plain field here, where Unity's Text.text is a property whose setter also marks the
        /// graphic for rebuild.
        /// </summary>
        public string text = "";
    }
    public partial class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        public float fillAmount = 1;
    }
    public partial class Selectable : Behaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
    }
    public partial class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
