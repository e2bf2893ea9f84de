// STAND-IN for Unity's UI package (not Unity's code): the widgets as plain state.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class RawImage : Behaviour
    {
        public Texture texture { get; set; }
    }

    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class InputField : Behaviour
    {
        public string text { get; set; } = "";
        public bool interactable { get; set; } = true;
    }

    public class Toggle : Behaviour
    {
        public bool isOn { get; set; }
        public bool interactable { get; set; } = true;
    }

    /// <summary>
    /// Unlike Unity's Button, this one has no onClick event.
    /// </summary>
    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
    }
}
