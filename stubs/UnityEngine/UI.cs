// Stand-in of Unity's engine: the UI components, events and pointer interface that the game's
// scripts use. Nothing is drawn; the components hold their values.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        public float value, maxValue = 1;
    }

    public class Shadow : Behaviour { }

    public class InputField : Behaviour
    {
        string current = "";
        public Events.UnityEvent<string> onValueChanged = new Events.UnityEvent<string>();

        /// <summary>A change fires onValueChanged, as typing does.</summary>
        public string text
        {
            get { return current; }
            set { if (value == current) return; current = value; onValueChanged.Invoke(value); }
        }
    }
}
