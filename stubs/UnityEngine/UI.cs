// Stand-in for the Unity engine: the UI components as plain state (nothing is drawn).
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
    }

    public class Scrollbar : Behaviour
    {
        public float value;
    }
}
