// Stand-in for UnityEngine.Vector3: the vector math the scripts use. == is approximate, as in Unity.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 left => new Vector3(-1f, 0f, 0f);
        public static Vector3 right => new Vector3(1f, 0f, 0f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 down => new Vector3(0f, -1f, 0f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static bool operator ==(Vector3 a, Vector3 b) => SqrLength(a - b) < 9.99999944E-11f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public static float Distance(Vector3 a, Vector3 b) => Length(a - b);

        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        // t is clamped to [0, 1].
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        // Turns a's direction toward b's through the angle between them while the length goes
        // linearly from |a| to |b|; t is clamped to [0, 1].
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            float la = Length(a), lb = Length(b);
            if (la < 1e-6f || lb < 1e-6f) return Lerp(a, b, t);
            Vector3 na = a * (1f / la), nb = b * (1f / lb);
            float dot = Math.Clamp(na.x * nb.x + na.y * nb.y + na.z * nb.z, -1f, 1f);
            Vector3 perpendicular = nb - na * dot;
            if (SqrLength(perpendicular) < 1e-12f)
            {
                if (dot > 0f) return Lerp(a, b, t);
                // Opposite directions: turn about any axis square to a.
                perpendicular = new Vector3(-na.y, na.x, 0f);
                if (SqrLength(perpendicular) < 1e-12f) perpendicular = new Vector3(0f, -na.z, na.y);
            }
            perpendicular = perpendicular * (1f / Length(perpendicular));
            float angle = (float)Math.Acos(dot) * t;
            Vector3 direction = na * (float)Math.Cos(angle) + perpendicular * (float)Math.Sin(angle);
            return direction * (la + (lb - la) * t);
        }

        static float SqrLength(Vector3 v) => v.x * v.x + v.y * v.y + v.z * v.z;
        static float Length(Vector3 v) => (float)Math.Sqrt(SqrLength(v));

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }
}
