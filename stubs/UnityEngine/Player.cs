// Stand-in for the Unity engine's static services: Time, Debug, Application, Resources, Input,
// Screen, Physics and text assets. What the game logs and loads is printed as it happens.
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal const float frameLength = 0.02f;
        static float scale = 1f;

        public static float time { get; internal set; }

        internal static float levelLoadTime;

        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }

        internal static int frameCount;

        internal static float deltaTime { get { return frameLength * scale; } }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value; }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }

        public static void LogError(object message) { Engine.Print("error: " + message); }
    }

    public static class Application
    {
        public static string loadedLevelName { get { return Engine.levelName; } }

        public static void LoadLevel(string name) { Engine.RequestLevel(name); }

        /// <summary>The load takes a second of frames, whatever the time scale; then the level loads as LoadLevel does.</summary>
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadLevelAsync(name); }

        public static ThreadPriority backgroundLoadingPriority { get; set; }

        /// <summary>The host is always online.</summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        /// <summary>The host is no device: it reports a desktop player.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static void OpenURL(string url) { Engine.Print("open url: " + url); }

        public static void Quit()
        {
            Engine.Print("application quit");
            Engine.quitRequested = true;
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Engine.LoadResource(path); }
    }

    public static class Screen
    {
        public static int width { get { return 960; } }
        public static int height { get { return 640; } }
    }

    public enum KeyCode { Escape }

    public enum ThreadPriority { Low, BelowNormal, Normal, High }

    public class AsyncOperation
    {
        internal string level;
        internal int frames;

        public float progress { get { return Mathf.Clamp01(frames / (1f / Time.frameLength)); } }

        public bool isDone { get { return progress >= 1f; } }
    }

    public enum RuntimePlatform { Android, LinuxPlayer }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    /// <summary>Java is never attached on the host.</summary>
    public static class AndroidJNI
    {
        public static int AttachCurrentThread() { return 0; }
    }

    /// <summary>The host sets the pointer and keys before each frame; one mouse button, one key.</summary>
    public static class Input
    {
        internal static Vector3 pointer;
        internal static bool held, pressedThisFrame, releasedThisFrame, escapeDown, escapeUp;

        public static bool GetKeyDown(KeyCode key) { return escapeDown; }

        public static bool GetKeyUp(KeyCode key) { return escapeUp; }

        /// <summary>Where the pointer is, in screen pixels.</summary>
        public static Vector3 mousePosition { get { return pointer; } }

        /// <summary>The one button ("Fire1") is the pointer's: held, pressed or released in this frame.</summary>
        public static bool GetButton(string name) { return held; }

        public static bool GetButtonDown(string name) { return pressedThisFrame; }

        public static bool GetButtonUp(string name) { return releasedThisFrame; }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider of an active object under the ray, triggers included.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance = Mathf.Infinity)
        {
            hit = new RaycastHit();
            Collider nearest = Engine.Active()
                .SelectMany(go => go.components.OfType<Collider>())
                .Where(c => c.enabled && !c.destroyed && c.Contains(ray.origin.x, ray.origin.y))
                .Where(c => c.transform.position.z - ray.origin.z <= distance)
                .OrderBy(c => c.transform.position.z)
                .FirstOrDefault();
            hit.collider = nearest;
            return nearest != null;
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes;

        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
    }
}
