// Stand-in for UnityEngine.AnimationClip: a name, a length in seconds (settable here; SetCurve
// stretches it to the curve's end) and curves set with SetCurve(relativePath, typeof(Transform),
// property, curve) for "localScale.x/.y/.z" and "localPosition.x/.y/.z"; relativePath "" is the
// animated object itself, "a/b" a descendant by child names.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Stores curves only for the x, y or z of Transform localScale or localPosition and warns on
    /// any other curve, unlike Unity; Sample writes their values at a time onto the resolved
    /// transforms.
    /// </summary>
    public sealed class AnimationClip : Object
    {
        readonly List<(string path, string property, AnimationCurve curve)> curves = new List<(string, string, AnimationCurve)>();

        /// <summary>
        /// Settable here, unlike Unity, where length is read-only.
        /// </summary>
        public float length { get; set; }

        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            // A null curve logs a warning here, unlike Unity, which removes that curve.
            if (type != typeof(Transform) || !(propertyName.StartsWith("localScale.") || propertyName.StartsWith("localPosition."))
                || !"xyz".Contains(propertyName.Substring(propertyName.Length - 1)) || curve == null)
            {
                Debug.LogWarning("AnimationClip " + name + ": unsupported curve " + type?.Name + "." + propertyName);
                return;
            }
            relativePath ??= "";
            curves.RemoveAll(c => c.path == relativePath && c.property == propertyName);
            curves.Add((relativePath, propertyName, curve));
            length = Math.Max(length, curve.endTime);
        }

        internal void Sample(Transform root, float time)
        {
            foreach (var (path, property, curve) in curves)
            {
                var target = Resolve(root, path);
                if (target is null) continue;
                float value = curve.Evaluate(time);
                bool scale = property.StartsWith("localScale.");
                Vector3 v = scale ? target.localScale : target.localPosition;
                switch (property[property.Length - 1])
                {
                    case 'x': v.x = value; break;
                    case 'y': v.y = value; break;
                    default: v.z = value; break;
                }
                if (scale) target.localScale = v;
                else target.localPosition = v;
            }
        }

        static Transform Resolve(Transform root, string path)
        {
            var current = root;
            if (path.Length == 0) return current;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var child in current.children)
                    if (child.gameObject.name == part) { next = child; break; }
                if (next is null) return null;
                current = next;
            }
            return current;
        }
    }
}
