// Stand-in for the Unity player loop: the host hook (not a Unity API) that the Player and the tests
// drive. It keeps every object, behaviour and coroutine, and runs the frames.
//
// Host API (namespace UnityEngine):
//   Engine.Reset()                    forgets every object (old references then equal null), behaviour,
//                                     coroutine and pending destroy; Time.time, Time.frameCount back to 0;
//                                     input cleared;
//                                     Application.quitRequested = false; PlayerPrefs reloaded from its
//                                     file on next use. Random is left alone.
//   Engine.BeginScene() / EndScene()  while building, new behaviours get no Awake; EndScene calls Awake
//                                     on the behaviours of the objects active in hierarchy, in creation
//                                     order (the others get it when first activated, inside SetActive).
//   Engine.MakePrefab(go)             takes go and its children out of the scene: no Awake/Start/Update,
//                                     not found by Find, not a root. Call it between BeginScene/EndScene.
//   Engine.Step()                     one frame: Time.time += Time.deltaTime; Start for behaviours not yet
//                                     started; Update for enabled behaviours on objects active in
//                                     hierarchy (over a snapshot; ones destroyed or deactivated meanwhile
//                                     are skipped); coroutines; then Animation, ParticleSystem and
//                                     AudioSource advance by deltaTime (only on objects active in
//                                     hierarchy; a disabled Animation does not advance); then pending
//                                     destroys; then the frame's key presses are cleared.
//   Engine.SendApplicationPause(p)    OnApplicationPause(p) on every awake behaviour of an active scene object.
// Elsewhere: Input.PressKey(KeyCode), Input.SetMouse(bool held, Vector3 position),
// Application.quitRequested.
//
// As in Unity, an exception thrown by a script callback (Awake, Start, Update, coroutine, SendMessage
// handler) is written to stderr ("[exception] ...") and the frame goes on.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Component> tickers = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static bool building;
        static bool inStep;
        internal static int cloning;

        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            tickers.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            building = false;
            inStep = false;
            cloning = 0;
            Time.Reset();
            Input.Reset();
            Application.quitRequested = false;
            PlayerPrefs.Reload();
        }

        public static void BeginScene()
        {
            building = true;
        }

        public static void EndScene()
        {
            building = false;
            foreach (var b in behaviours.ToArray())
                if (!b.awoken && !b.destroyed && b.gameObject.inScene && b.gameObject.activeInHierarchy)
                    CallAwake(b);
        }

        public static void MakePrefab(GameObject go)
        {
            MarkOutOfScene(go);
            go.transform.parent = null;
            foreach (var c in coroutines)
                if (!c.owner.gameObject.inScene) c.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        static void MarkOutOfScene(GameObject go)
        {
            go.inScene = false;
            foreach (var child in go.transform.children) MarkOutOfScene(child.gameObject);
        }

        public static void Step()
        {
            inStep = true;
            Time.Advance();
            Input.BeginFrame();
            try
            {
                var snapshot = behaviours.ToArray();
                foreach (var b in snapshot)
                    if (!b.started && Runnable(b))
                    {
                        b.started = true;
                        CallLifecycle(b, "Start");
                    }
                foreach (var b in snapshot)
                    if (b.started && Runnable(b))
                        CallLifecycle(b, "Update");

                foreach (var c in coroutines.ToArray())
                {
                    if (c.done) continue;
                    if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                    if (c.Ready) c.Advance();
                }
                coroutines.RemoveAll(c => c.done);

                float dt = Time.deltaTime;
                foreach (var t in tickers.ToArray())
                    if (!t.destroyed && t.gameObject.inScene && t.gameObject.activeInHierarchy)
                        t.Tick(dt);

                var doomed = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in doomed) DestroyNow(o);
                Purge();
            }
            finally
            {
                inStep = false;
                Input.EndFrame();
            }
        }

        public static void SendApplicationPause(bool paused)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (!b.awoken || b.destroyed || !b.gameObject.inScene || !b.gameObject.activeInHierarchy) continue;
                var m = FindMethod(b.GetType(), "OnApplicationPause", typeof(bool));
                if (m != null) Invoke(b, m, new object[] { paused });
            }
        }

        static bool Runnable(MonoBehaviour b)
        {
            return b.awoken && b.enabled && !b.destroyed && b.gameObject.inScene && b.gameObject.activeInHierarchy;
        }

        // ---- components and activation ----

        internal static void Added(Component c)
        {
            if (c.Ticks) tickers.Add(c);
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
                if (CanWake(b.gameObject)) CallAwake(b);
            }
        }

        static bool CanWake(GameObject go)
        {
            return !building && cloning == 0 && go.inScene && !go.destroyed && go.activeInHierarchy;
        }

        // Called when go's activeInHierarchy changed (SetActive, reparenting, a new clone).
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (nowActive)
            {
                if (CanWake(go)) AwakeTree(go);
                return;
            }
            foreach (var c in coroutines)
                if (!c.owner.gameObject.activeInHierarchy) c.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        static void AwakeTree(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour b && !b.awoken && !b.destroyed && go.activeInHierarchy)
                    CallAwake(b);
            foreach (var child in go.transform.children.ToArray())
                AwakeTree(child.gameObject);
        }

        static void CallAwake(MonoBehaviour b)
        {
            b.awoken = true;
            CallLifecycle(b, "Awake");
        }

        static void CallLifecycle(MonoBehaviour b, string name)
        {
            var m = FindMethod(b.GetType(), name, null);
            if (m != null) Invoke(b, m, null);
        }

        // ---- destroy ----

        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (inStep)
            {
                if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
                return;
            }
            DestroyNow(obj);
            Purge();
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    go.transform.Detach();
                    MarkDestroyed(go);
                    break;
                case Transform t:
                    Debug.LogError("Can't destroy the Transform component of '" + t.gameObject.name + "'.");
                    break;
                case Component c:
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        static void Purge()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            tickers.RemoveAll(t => t.destroyed);
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
        }

        // ---- reflection: lifecycle methods and SendMessage receivers, private ones included ----

        static readonly Dictionary<(Type, string, Type), MethodInfo> methodCache = new Dictionary<(Type, string, Type), MethodInfo>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The method `name` declared on type or a base (below MonoBehaviour), taking no parameter
        // (arg == null) or one parameter of type arg.
        static MethodInfo FindMethod(Type type, string name, Type arg)
        {
            var key = (type, name, arg);
            if (methodCache.TryGetValue(key, out var found)) return found;
            var parameters = arg == null ? Type.EmptyTypes : new[] { arg };
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(name, Declared, null, parameters, null);
                if (found != null) break;
            }
            methodCache[key] = found;
            return found;
        }

        // SendMessage receiver: a method `name` with one parameter that accepts value, else one with none.
        internal static MethodInfo FindMessageMethod(Type type, string name, object value)
        {
            var key = (type, "msg:" + name, value?.GetType());
            if (methodCache.TryGetValue(key, out var found)) return found;
            MethodInfo none = null;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(Declared))
                {
                    if (m.Name != name) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0 && none == null) none = m;
                    else if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                    {
                        found = m;
                        break;
                    }
                }
            found ??= none;
            methodCache[key] = found;
            return found;
        }

        internal static void Invoke(MonoBehaviour target, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }
    }
}
