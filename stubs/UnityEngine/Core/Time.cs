// Stand-in for UnityEngine.Time (Unity engine): advanced by EngineHost.Step by a fixed frame time, so runs repeat.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledTimeD;
        internal static float dt, unscaledDt;
        internal static bool inFixedStep;
        private static float scale = 1f;

        public static float timeScale { get => scale; set => scale = value < 0f ? 0f : value; }
        public static float deltaTime => inFixedStep ? fixedDeltaTime : dt;
        public static float unscaledDeltaTime => unscaledDt;
        public static float fixedDeltaTime => 0.02f;
        public static float unscaledTime => (float)unscaledTimeD;
        /// <summary>
        /// Reads the stepped clock, so it always equals unscaledTime; Unity's realtimeSinceStartup
        /// follows wall-clock time instead.
        /// </summary>
        public static float realtimeSinceStartup => (float)unscaledTimeD;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            timeD = unscaledTimeD = 0;
            dt = unscaledDt = 0f;
            inFixedStep = false;
            scale = 1f;
            frameCount = 0;
        }
    }
}
