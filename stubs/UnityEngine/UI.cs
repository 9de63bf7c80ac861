// Stand-in for the Unity engine's UI components: they hold their values. The two namespaces after
// them are named by src/ and hold nothing that it calls.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Behaviour
    {
        public Color color = Color.white;
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement { static class SceneManager { } }
namespace UnityEngine.SocialPlatforms { static class Social { } }
