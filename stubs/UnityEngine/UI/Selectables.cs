// Stand-in for UnityEngine.UI.Selectable, Button, Toggle, Slider, Dropdown and InputField (Unity UI):
// the controls keep their state, and changing a value through its setter raises the control's event
// only when the value really changes, as the engine does. Nothing is drawn.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
    }

    public class Toggle : Selectable
    {
        private bool on;

        public UnityEvent<bool> onValueChanged { get; private set; } = new UnityEvent<bool>();
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        private float min = 0f;
        private float max = 1f;
        private float current = 0f;

        public UnityEvent<float> onValueChanged { get; private set; } = new UnityEvent<float>();
        // Changing a bound pulls the value back inside the range (raising onValueChanged if it moves).
        public float minValue { get { return min; } set { min = value; Set(current); } }
        public float maxValue { get { return max; } set { max = value; Set(current); } }
        // Kept within minValue..maxValue.
        public float value { get { return current; } set { Set(value); } }

        private void Set(float input)
        {
            float v = Math.Min(Math.Max(input, min), max);
            if (v == current) return;
            current = v;
            onValueChanged.Invoke(v);
        }
    }

    public class Dropdown : Selectable
    {
        private int index;

        public UnityEvent<int> onValueChanged { get; private set; } = new UnityEvent<int>();
        // Index of the chosen option.
        public int value
        {
            get { return index; }
            set
            {
                if (index == value) return;
                index = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Selectable
    {
        private string str = "";
        public string text { get { return str; } set { str = value ?? ""; } }
    }
}
