// Stand-in for Unity's UI module (UnityEngine.UI) and its events (UnityEngine.Events): only the
// members the game's scripts and the example use.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }

    public class Image : Component { public Color color = new Color(1, 1, 1, 1); }

    public class Button : Component { }

    public class InputField : Component { public string text = ""; }

    public class Slider : Component
    {
        public readonly Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();
        private float current;

        /// <summary>A change of the value calls the onValueChanged listeners.</summary>
        public float value
        {
            get { return current; }
            set
            {
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
