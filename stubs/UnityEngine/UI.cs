// Stand-in for the Unity engine's UnityEngine.UI.Text: it keeps the text and colour it is given.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color = Color.white;
    }
}
