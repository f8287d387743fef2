// Stand-in for Unity's UI and scene management (UnityEngine.UI, UnityEngine.SceneManagement): plain
// data for what the screen shows, with only the members that src/ and the start call. Not Unity's
// code.
using System;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        private float fill = 1;
        public Sprite sprite { get; set; }
        public float fillAmount { get { return fill; } set { fill = Math.Clamp(value, 0, 1); } }
    }

    public class Outline : Behaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Stand-in: there are no scene files; the start hands in how it builds scene N.
        public static Action<int> Build;

        // At the end of the frame the scene's objects are destroyed and the scene is built again.
        public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(sceneBuildIndex); }
    }
}
