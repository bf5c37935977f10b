// Stand-in for the Unity engine, not the engine: the screen, the application, the log, scene loading and URL escaping. What the scripts ask of them is recorded for the host to read.
using System;
using System.Net;

namespace UnityEngine
{
    public static class Screen
    {
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 }; // the display's own
        public static int width { get; internal set; } = currentResolution.width;
        public static int height { get; internal set; } = currentResolution.height;

        /// <summary>
        /// The fullscreen argument is ignored here, while Unity also switches between fullscreen
        /// and windowed.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static bool quitRequested;
        public static string openedURL;

        /// <summary>
        /// This stub only sets a flag for the host to read, while Unity closes the player outside
        /// the editor.
        /// </summary>
        public static void Quit() => quitRequested = true;
        /// <summary>
        /// This stub only records the URL, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => openedURL = url;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static string loadedScene;
        public static void LoadScene(string sceneName) => loadedScene = sceneName;
    }
}

namespace UnityEngine.Networking
{
    public static class UnityWebRequest
    {
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Font font;
        public int fontSize = 14;
        public Color color;
    }

    public class Image : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}
