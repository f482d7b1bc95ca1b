// Stand-in for UnityEngine.Time: game time advances by deltaTime (a fixed 1/60 s) at each
// Engine.Step; Engine.Reset sets time and frameCount back to 0.
namespace UnityEngine
{
    public static class Time
    {
        const float DefaultDeltaTime = 1f / 60f;
        internal static double now;

        public static float time => (float)now;

        public static float deltaTime => DefaultDeltaTime;

        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            now += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            now = 0;
            frameCount = 0;
        }
    }
}
