// Stand-in for UnityEngine.Renderer, MeshRenderer and TrailRenderer: nothing is drawn; `enabled`
// says whether the object would show.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        internal override void CopyFrom(Component source)
        {
            enabled = ((Renderer)source).enabled;
        }
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public sealed class TrailRenderer : Renderer
    {
    }
}
