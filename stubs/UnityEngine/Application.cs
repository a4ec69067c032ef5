// Stand-in for the Unity engine (headless, no drawing): Application, Time, Screen, Debug.
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static bool isEditor { get { return false; } }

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
            // As the engine: the scene's scripts hear OnApplicationQuit before the program stops.
            Engine.SendToAll("OnApplicationQuit", null);
            if (Engine.QuitHandler != null) Engine.QuitHandler();
        }

        // No network: only logs.
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            realtimeSinceStartup = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 854;
        public static int height { get; set; } = 480;
        public static int sleepTimeout { get; set; }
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
        public static void LogWarning(object message) { Write("Warning: " + Text(message)); }
        public static void LogError(object message) { Write("Error: " + Text(message)); }

        // One line: the exception and where it was thrown.
        public static void LogException(Exception exception)
        {
            string where = "";
            if (exception.StackTrace != null)
                where = " " + exception.StackTrace.Split('\n')[0].Trim();
            Write("Error: " + exception.GetType().Name + ": " + exception.Message + where);
        }

        public static void DrawLine(Vector3 start, Vector3 end) { }
    }
}
