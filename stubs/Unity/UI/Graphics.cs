// Stand-in for UnityEngine.UI's graphics (Text, Image), the canvas components and UIBehaviour:
// they keep what is set; nothing is drawn. The player's `show` prints the active Texts.
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        string _text = string.Empty;

        public Font font;

        public string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }

        public void FontTextureChanged() { }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution = new Vector2(1080f, 1920f);
    }

    public class GraphicRaycaster : UIBehaviour
    {
    }
}
