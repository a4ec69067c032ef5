// Stand-in for the Unity engine (headless, no drawing): Application, Time, Screen, Debug.
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }

        // Both load at the end of the frame (as Engine.LoadLevel).
        public static void LoadLevel(string name) { Engine.RequestLoad(name, null); }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.RequestLoad(levelName, op);
            return op;
        }

        public static void Quit()
        {
            if (Engine.QuitHandler != null) Engine.QuitHandler();
        }

        // No network: only logs.
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            realtimeSinceStartup = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; set; } = 854;
        public static int height { get; set; } = 480;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    // Lines go to Engine.LogHandler; errors start with "Error: ", warnings with "Warning: ".
    public static class Debug
    {
        static string Text(object message)
        {
            return message == null ? "Null" : Convert.ToString(message, CultureInfo.InvariantCulture);
        }

        static void Write(string line)
        {
            if (Engine.LogHandler != null) Engine.LogHandler(line);
        }

        public static void Log(object message) { Write(Text(message)); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write("Warning: " + Text(message)); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write("Error: " + Text(message)); }
        public static void LogError(object message, Object context) { LogError(message); }

        // One line: the exception and where it was thrown.
        public static void LogException(Exception exception)
        {
            string where = "";
            if (exception.StackTrace != null)
                where = " " + exception.StackTrace.Split('\n')[0].Trim();
            Write("Error: " + exception.GetType().Name + ": " + exception.Message + where);
        }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
