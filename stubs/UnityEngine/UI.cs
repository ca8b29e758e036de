// Plain stand-in for the Unity engine: the UI components that the scripts of src/ and the example host use.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    /// <summary>The host calls onClick when the button is clicked.</summary>
    public class Button : Behaviour
    {
        public System.Action onClick;
    }

    public class Scrollbar : Behaviour
    {
        private float position;

        /// <summary>Kept between 0 (bottom) and 1 (top).</summary>
        public float value
        {
            get => position;
            set => position = System.Math.Clamp(value, 0f, 1f);
        }
    }
}
