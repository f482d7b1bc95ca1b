// Stand-in for UnityEngine.AnimationCurve: a straight line from (timeStart, valueStart) to
// (timeEnd, valueEnd), held flat before and after.
namespace UnityEngine
{
    public sealed class AnimationCurve
    {
        readonly float t0, v0, t1, v1;

        AnimationCurve(float t0, float v0, float t1, float v1)
        {
            this.t0 = t0;
            this.v0 = v0;
            this.t1 = t1;
            this.v1 = v1;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(timeStart, valueStart, timeEnd, valueEnd);
        }

        internal float endTime => t1;

        public float Evaluate(float time)
        {
            if (time <= t0) return v0;
            if (time >= t1) return v1;
            return v0 + (v1 - v0) * (time - t0) / (t1 - t0);
        }
    }
}
