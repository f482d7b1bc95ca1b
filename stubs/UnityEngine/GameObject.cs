// Stand-in for UnityEngine.GameObject (and the SendMessageOptions enum): name, active flags,
// components, GameObject.Find and SendMessage (by reflection, private methods included).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        internal bool activeFlag = true;
        internal bool inScene = true;
        internal readonly List<Component> components = new List<Component>();
        readonly Transform ownTransform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform();
            Attach(ownTransform);
            Engine.objects.Add(this);
        }

        public Transform transform => ownTransform;

        public bool activeSelf => activeFlag;

        public bool activeInHierarchy
        {
            get
            {
                var parent = ownTransform.parentTransform;
                return activeFlag && (parent is null || parent.gameObject.activeInHierarchy);
            }
        }

        // Activating runs the pending Awake of the behaviours that become active in hierarchy, inside
        // this call; deactivating stops the coroutines of the behaviours that become inactive.
        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool was = activeInHierarchy;
            activeFlag = value;
            if (activeInHierarchy != was) Engine.ActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            Engine.Added(c);
        }

        // The first component that is a T (derived types included), or null.
        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T found) return found;
            return default;
        }

        // Depth first, this object first; only objects active in hierarchy are searched.
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            foreach (var c in components)
                if (c is T found) return found;
            foreach (var child in ownTransform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        // The first scene object with this name that is active in hierarchy, or null.
        public static GameObject Find(string name)
        {
            foreach (var go in Engine.objects)
                if (!go.destroyed && go.inScene && go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        // Calls methodName on every MonoBehaviour of this object (disabled ones too): with value when
        // the method takes one parameter, without it when it takes none. As in Unity, an inactive
        // object receives nothing.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (!destroyed && activeInHierarchy)
            {
                foreach (var c in components.ToArray())
                {
                    if (!(c is MonoBehaviour b) || b.destroyed) continue;
                    var m = Engine.FindMessageMethod(b.GetType(), methodName, value);
                    if (m == null) continue;
                    received = true;
                    Engine.Invoke(b, m, m.GetParameters().Length == 0 ? null : new[] { value });
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on '" + name + "'!");
        }
    }
}
