// Stand-in for the Unity engine: Time, Application, Screen, QualitySettings, Resources, Debug, Handheld,
// Camera, ScriptableObject and the inspector attributes.
using System;

namespace UnityEngine
{
    public static class Time
    {
        private static float _timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get { return _timeScale; } set { _timeScale = Math.Max(0f, value); } }

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            unscaledTime += seconds;
            deltaTime = seconds * _timeScale;
            time += deltaTime;
        }

        internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = 0f; frameCount = 0; _timeScale = 1f; }
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = ".";
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Only prints the URL, unlike Unity, which opens it in a browser or the app that handles
        /// it.
        /// </summary>
        public static void OpenURL(string url) { Console.Error.WriteLine("Application.OpenURL: " + url); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        /// <summary>
        /// The fullscreen argument is ignored here, unlike Unity, which also switches the window
        /// mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class Resources
    {
        /// <summary>Nothing is loaded from disk here, so there is nothing to unload.</summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    /// <summary>The device: there is no motor, so a vibration is printed.</summary>
    public static class Handheld
    {
        public static void Vibrate() { Console.Error.WriteLine("Handheld: vibrate"); }
    }

    public class Camera : Behaviour
    {
        [SerializeField] private float _orthographicSize = 5f;
        [SerializeField] private bool _orthographic = true;
        /// <summary>
        /// Stays fixed at 9:16 whatever size Screen is given. In Unity the camera's aspect follows
        /// the screen.
        /// </summary>
        [SerializeField] private float _aspect = 9f / 16f;

        public float orthographicSize { get { return _orthographicSize; } set { _orthographicSize = value; } }
        public bool orthographic { get { return _orthographic; } set { _orthographic = value; } }

        /// <summary>The first enabled camera tagged MainCamera, active in the hierarchy.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject root in Engine.Roots())
                    foreach (Camera c in root.GetComponentsInChildren<Camera>())
                        if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>Orthographic view looking along +z: (0,0) bottom left, (1,1) top right, z the depth.</summary>
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = transform.InverseTransformPoint(p);
            // Always maps orthographically, even when orthographic is false, and z comes out in
            // the camera's local units. Unity projects with perspective in that case and gives z
            // as the world distance from the camera.
            return new Vector3(local.x / (2f * _orthographicSize * _aspect) + 0.5f, local.y / (2f * _orthographicSize) + 0.5f, local.z);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        /// <summary>
        /// Only constructs the object, unlike Unity's CreateInstance, which also calls Awake and
        /// OnEnable on it.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
