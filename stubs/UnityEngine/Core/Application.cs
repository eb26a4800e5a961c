// Stand-in for UnityEngine.Application (+ NetworkReachability, RuntimePlatform): headless
// player facts. internetReachability, version and identifier have setters so a host or test can set them.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string identifier { get; set; } = "com.example.game";

        public static string version { get; set; } = "1.0";

        public static string productName { get; set; } = "Game";

        public static string companyName { get; set; } = "Example";

        /// <summary>
        /// A fixed value in this stub; Unity reports the engine version the player was built with.
        /// </summary>
        public static string unityVersion { get { return "2018.4.0f1"; } }

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        public static bool isEditor { get { return false; } }

        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }

        public static bool isPlaying { get { return true; } }

        public static bool isFocused { get { return true; } }

        public static bool runInBackground { get; set; }

        public static int targetFrameRate { get; set; } = -1;

        // Set when the game asked to quit; the host reads it.
        public static bool QuitRequested { get; private set; }

        public static string LastOpenedURL { get; private set; }

        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "unity-standin-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string temporaryCachePath { get { return Path.GetTempPath(); } }

        public static string dataPath { get { return AppContext.BaseDirectory; } }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        public static void OpenURL(string url)
        {
            LastOpenedURL = url;
            Debug.Log("Application.OpenURL: " + url);
        }

        /// <summary>
        /// In this stub nothing exits: it broadcasts OnApplicationQuit once, then only sets
        /// QuitRequested for the host, whereas Unity ends the player.
        /// </summary>
        public static void Quit()
        {
            if (!QuitRequested) EngineLoop.Broadcast("OnApplicationQuit");
            QuitRequested = true;
            Debug.Log("Application.Quit");
        }

        /// <summary>
        /// The exit code is ignored here, unlike Unity, which passes it to the process on exit.
        /// </summary>
        public static void Quit(int exitCode) { Quit(); }

        [ThreadStatic] private static bool s_InLogHandler;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            var h = logMessageReceived;
            var ht = logMessageReceivedThreaded;
            // A log made by a log handler is not handed to the handlers again (no endless recursion).
            if ((h == null && ht == null) || s_InLogHandler) return;
            s_InLogHandler = true;
            try
            {
                // As in Unity, logMessageReceived is raised only for logs made on the main (frame loop) thread.
                if (h != null && EngineLoop.OnMainThread) h(condition, stackTrace, type);
                if (ht != null) ht(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.WriteLine("[Exception in log handler] " + e);
            }
            finally { s_InLogHandler = false; }
        }

        internal static void ResetState()
        {
            QuitRequested = false;
            LastOpenedURL = null;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            targetFrameRate = -1;
            logMessageReceived = null;
            logMessageReceivedThreaded = null;
        }
    }
}
