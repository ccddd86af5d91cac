// Stand-in for the Unity engine's UI (not on these machines): the graphics and button that the
// scripts read and set. Nothing is drawn; the host decides what a tap reaches.
namespace UnityEngine.UI {
    public class Graphic : MonoBehaviour {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic {
        public float fillAmount = 1;
    }

    public class Text : Graphic {
        public string text = "";
    }

    public class Button : MonoBehaviour { }
}

// The scripts only name this namespace; a namespace needs a type to be seen from another assembly.
namespace UnityEngine.SceneManagement {
    public static class SceneManager { }
}
