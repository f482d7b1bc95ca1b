// Stand-in for UnityEngine.Component and UnityEngine.Behaviour: a part of a GameObject; its name is
// the GameObject's; Behaviour adds `enabled`.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;

        public Transform transform => owner?.transform;

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        // Engine components that advance with game time (Animation, ParticleSystem, AudioSource).
        internal virtual bool Ticks => false;

        internal virtual void Tick(float deltaTime)
        {
        }

        // Instantiate: copies an engine component's settings (not its playing state) from source.
        internal virtual void CopyFrom(Component source)
        {
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;

        internal override void CopyFrom(Component source)
        {
            enabled = ((Behaviour)source).enabled;
        }
    }
}
