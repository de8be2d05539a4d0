// Stand-in for Unity's UI components (UnityEngine.UI): they hold what the scripts set; nothing is
// drawn, and a button's handler is called by whoever clicks it.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
    }
}
