// Stand-in for UnityEngine.Time: game time advances by deltaTime at each Engine.Step. deltaTime is
// settable by the host (default 1/60 s); Engine.Reset sets time and frameCount back to 0 and
// deltaTime back to 1/60.
namespace UnityEngine
{
    public static class Time
    {
        const float DefaultDeltaTime = 1f / 60f;
        internal static double now;

        public static float time => (float)now;

        public static float deltaTime { get; set; } = DefaultDeltaTime;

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
            deltaTime = DefaultDeltaTime;
        }
    }
}
