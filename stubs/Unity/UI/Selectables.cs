// Stand-in for UnityEngine.UI's controls (Button, Toggle, Slider, InputField, Dropdown): values and
// change events as Unity fires them; the player's `click` and `set` commands work them.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool _is_on = true;

        public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>Setting a new value fires onValueChanged.</summary>
        public bool isOn
        {
            get { return _is_on; }
            set
            {
                if (_is_on == value) { return; }
                _is_on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float _min;
        float _max = 1f;
        float _value;
        bool _whole;

        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue { get { return _min; } set { _min = value; Set(_value); } }
        public float maxValue { get { return _max; } set { _max = value; Set(_value); } }
        public bool wholeNumbers { get { return _whole; } set { _whole = value; Set(_value); } }

        /// <summary>Clamped to [minValue, maxValue] (rounded for wholeNumbers); a change fires onValueChanged.</summary>
        public float value { get { return _value; } set { Set(value); } }

        void Set(float input)
        {
            float v = Math.Max(_min, Math.Min(_max, input));
            if (_whole) { v = (float)Math.Round(v); }
            if (v == _value) { return; }
            _value = v;
            onValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }

        string _text = string.Empty;

        public OnChangeEvent onValueChanged = new OnChangeEvent();

        /// <summary>Setting a new text fires onValueChanged.</summary>
        public string text
        {
            get { return _text; }
            set
            {
                // In single-line mode, Unity's InputField strips newlines and tabs and applies its
                // character limit and validation before storing. This stub stores any string as
                // given, with only null turned into empty.
                string v = value ?? string.Empty;
                if (v == _text) { return; }
                _text = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class DropdownEvent : UnityEvent<int> { }

        public class OptionData
        {
            public string text;
        }

        List<OptionData> _options = new List<OptionData>();
        int _value;

        public DropdownEvent onValueChanged = new DropdownEvent();

        /// <summary>Clamped to the options; a change fires onValueChanged.</summary>
        public int value
        {
            get { return _value; }
            set
            {
                int v = Math.Max(0, Math.Min(_options.Count - 1, value));
                if (v == _value) { return; }
                _value = v;
                onValueChanged.Invoke(v);
            }
        }

        public void AddOptions(List<OptionData> options) { _options.AddRange(options); }

        public void ClearOptions()
        {
            _options.Clear();
            _value = 0;
        }
    }
}
