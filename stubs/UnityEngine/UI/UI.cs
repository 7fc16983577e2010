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

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Dropdown : Selectable
    {
        public int value;
        public Text captionText;
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }

        public OnChangeEvent onValueChanged = new OnChangeEvent();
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
