// Stand-in for UnityEngine.Object: a name; a destroyed object compares equal to null (== / !=),
// while Equals and GetHashCode stay reference-based; Instantiate and Destroy.
using System;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        // Clones a GameObject with its whole hierarchy (see Cloner); for a component, clones its
        // GameObject and returns the matching component of the clone. The clone's root is named
        // "<name>(Clone)", has no parent and sits at position with rotation.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            if (original is null || original.destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            switch (original)
            {
                case GameObject go:
                    return Cloner.Clone(go, position, rotation, out _);
                case Component c:
                    Cloner.Clone(c.gameObject, position, rotation, out var map);
                    return map[c];
                default:
                    throw new NotSupportedException("Instantiate of " + original.GetType().Name + " is not supported here.");
            }
        }

        // Removes a GameObject (with its children) or a component at the end of the current frame, or
        // at once when called outside Engine.Step. Destroy(null) does nothing.
        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }
}
