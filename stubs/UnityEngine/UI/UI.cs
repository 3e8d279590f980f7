// Stand-in for UnityEngine.UI's Text, Slider, Image, RawImage, Button, InputField and Dropdown (the engine is not rebuilt here; nothing is drawn).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; }
    }

    public class Image : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class RawImage : MonoBehaviour
    {
        public Texture texture { get; set; }
    }

    public class Slider : MonoBehaviour
    {
        float v;

        // Clamped to the default range 0..1.
        public float value { get { return v; } set { v = Mathf.Clamp(value, 0, 1); } }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class InputField : MonoBehaviour
    {
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);
    }

    public class Dropdown : MonoBehaviour
    {
        public class OptionData { }
    }
}
