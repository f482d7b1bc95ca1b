// Stand-in for UnityEngine.Collider and BoxCollider: `enabled`, and the box's size and center
// (set in the scene) that Physics.Raycast tests against.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        internal override void CopyFrom(Component source)
        {
            enabled = ((Collider)source).enabled;
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; } = Vector3.zero;

        internal override void CopyFrom(Component source)
        {
            base.CopyFrom(source);
            var s = (BoxCollider)source;
            size = s.size;
            center = s.center;
        }
    }
}
