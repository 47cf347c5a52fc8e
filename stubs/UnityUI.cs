// Stand-in for Unity's UI (UnityEngine.UI): the state of the texts, images and buttons that src/ sets, with
// no drawing. A button's onClick is what the scene wires to it, as the Inspector would.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public System.Action onClick;
    }
}
