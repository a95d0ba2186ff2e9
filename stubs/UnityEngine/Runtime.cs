// Stand-in for the Unity engine: Time, Application, Debug, Input, Screen, Resources and the scene
// manager. What a device would tell (language, network, save folder) the host may set.
using System;
using System.Collections.Generic;
using System.IO;
using Engine;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum SystemLanguage { English, Spanish, German, French, Japanese, Korean, Unknown }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "com.example.cooking";
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "cooking-saves");

        /// <summary>Every address the game opened, in order.</summary>
        public static List<string> openedURLs { get; private set; } = new List<string>();

        /// <summary>
        /// Only records the address; Unity opens it in the device's browser or matching app.
        /// </summary>
        public static void OpenURL(string url) => openedURLs.Add(url);

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            Host.Logged(condition);
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }

    public static class Debug
    {
        /// <summary>
        /// The stack trace handed to logMessageReceived is always empty here, unlike Unity, which
        /// passes the caller's trace.
        /// </summary>
        public static void Log(object message) => Application.Log(message?.ToString() ?? "Null", "", LogType.Log);

        public static void LogWarning(object message) => Application.Log(message?.ToString() ?? "Null", "", LogType.Warning);

        public static void LogError(object message) => Application.Log(message?.ToString() ?? "Null", "", LogType.Error);
    }

    public enum KeyCode { None, F9 }

    public static class Input
    {
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static HashSet<int> buttonsDown = new HashSet<int>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class ScreenCapture
    {
        /// <summary>Every screenshot file asked for, in order; nothing is drawn.</summary>
        public static List<string> captures { get; private set; } = new List<string>();

        public static void CaptureScreenshot(string filename) => captures.Add(filename);
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    /// <summary>Reads the Resources folder that the game's build copies next to it.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            // Any type other than TextAsset gives null in this stub, unlike Unity, which loads
            // every asset type from Resources.
            if (typeof(T) != typeof(TextAsset) || !Directory.Exists(folder))
                return null;
            // Reads the first file found with this name and any extension straight from disk.
            foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
                return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
            return null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => Host.ActiveScene;

        public static void LoadScene(int sceneBuildIndex) => Host.RequestLoad(sceneBuildIndex);

        public static void LoadScene(string sceneName) => Host.RequestLoad(Host.SceneIndex(sceneName));

        public static AsyncOperation LoadSceneAsync(string sceneName) => Host.RequestLoadAsync(Host.SceneIndex(sceneName));

        /// <summary>
        /// Always reports Single mode, since this stub has no additive loading.
        /// </summary>
        internal static void Loaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
    }
}
