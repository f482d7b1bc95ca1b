// Stand-in for UnityEngine.Vector2: a 2D point (touch positions, tiled sprite dimensions); converts
// to Vector3 with z = 0.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
    }
}
