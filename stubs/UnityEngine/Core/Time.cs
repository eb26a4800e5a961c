// Stand-in for UnityEngine.Time: a simulated clock advanced by EngineLoop.RunFrame (EngineLoop.FrameTime per frame).
namespace UnityEngine
{
    public static class Time
    {
        private static float s_TimeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Equals deltaTime in this stub, unlike Unity, which smooths it over frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Never restarts at a scene load here, unlike Unity.
        /// </summary>
        public static float timeSinceLevelLoad { get { return time; } }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get { return time; } }
        public static float fixedUnscaledDeltaTime { get { return fixedDeltaTime; } }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            // The step is not clamped to maximumDeltaTime, unlike Unity.
            deltaTime = dt * s_TimeScale;
            time += deltaTime;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
        }

        internal static void ResetClock()
        {
            s_TimeScale = 1f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            time = 0f;
            unscaledTime = 0f;
            realtimeSinceStartup = 0f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
        }
    }
}
