// Stand-in for UnityEngine.Transform: the hierarchy (parent, children) and a plain placement: a
// child's world position is its parent's world position plus its localPosition; scale and rotation
// are the object's own and are not propagated. eulerAngles are kept in 0..360.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 local;
        Vector3 scale = Vector3.one;
        Vector3 euler;

        public Vector3 localPosition
        {
            get { return local; }
            set { local = value; }
        }

        public Vector3 position
        {
            // Unity also rotates and scales localPosition by the parent's rotation and scale; this
            // stub only adds, so such parents place children differently.
            get { return parentTransform is null ? local : parentTransform.position + local; }
            set { local = parentTransform is null ? value : value - parentTransform.position; }
        }

        public Vector3 localScale
        {
            get { return scale; }
            set { scale = value; }
        }

        public Vector3 eulerAngles
        {
            get { return euler; }
            // Unity keeps a quaternion, so x = 100 reads back as (80, 180, 180); here wrapped
            // angles read back as set.
            set { euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(euler.x, euler.y, euler.z); }
            set { eulerAngles = value.eulerAngles; }
        }

        // Setting the parent keeps the world position; the object's activeInHierarchy may change.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (value is null || value.destroyed) value = null;
                if (ReferenceEquals(value, parentTransform)) return;
                bool wasActive = gameObject.activeInHierarchy;
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
                bool nowActive = gameObject.activeInHierarchy;
                if (nowActive != wasActive) Engine.ActiveChanged(gameObject, nowActive);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        internal void Detach()
        {
            parentTransform?.children.Remove(this);
            parentTransform = null;
        }

        internal void CopyPlacement(Transform source)
        {
            local = source.local;
            scale = source.scale;
            euler = source.euler;
        }

        static float Wrap(float degrees)
        {
            degrees %= 360f;
            if (degrees < 0f) degrees += 360f;
            return degrees >= 360f ? 0f : degrees;
        }
    }
}
