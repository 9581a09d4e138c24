// Stand-in for Unity's UI (namespace UnityEngine.UI): the text and image components that the scripts set.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
}
