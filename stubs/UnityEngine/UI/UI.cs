// Stand-in for the Unity engine (UnityEngine.UI module: graphics and controls): not the engine.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public bool raycastTarget = true;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Selectable : UIBehaviour { }

    // A click raises onClick (the calls a scene wires to a button).
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;

        // Setting the value (as a click does) raises onValueChanged when the value changes.
        public bool isOn
        {
            get { return on; }
            set
            {
                if (value == on) return;
                on = value;
                onValueChanged.Invoke(on);
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class DropdownEvent : UnityEvent<int> { }

        public class OptionData
        {
            public string text;

            public OptionData(string text) { this.text = text; }
        }

        public DropdownEvent onValueChanged = new DropdownEvent();
        public Text captionText;
        public System.Collections.Generic.List<OptionData> options = new System.Collections.Generic.List<OptionData>();
        int selected;

        // Setting the value (as picking an option does) keeps it within the options (ignored while there are none),
        // shows that option in the caption and raises onValueChanged when the value changes.
        public int value
        {
            get { return selected; }
            set
            {
                if (options.Count == 0) return;
                value = System.Math.Clamp(value, 0, options.Count - 1);
                if (captionText != null) captionText.text = options[value].text;
                if (value == selected) return;
                selected = value;
                onValueChanged.Invoke(selected);
            }
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }

        public class SubmitEvent : UnityEvent<string> { }

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        // Raised with the text when the player ends the edit (leaves the field or presses Enter).
        public SubmitEvent onEndEdit = new SubmitEvent();
        string shown = "";

        // Setting the text (as typing does) raises onValueChanged when the text changes.
        public string text
        {
            get { return shown; }
            set
            {
                string next = value ?? "";
                if (next == shown) return;
                shown = next;
                onValueChanged.Invoke(shown);
            }
        }
    }

    public class GridLayoutGroup : UIBehaviour { }
}
