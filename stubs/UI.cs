// Stand-in for Unity's UI package (UnityEngine.UI): the button, image and slider values that src/
// reads and writes. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}
