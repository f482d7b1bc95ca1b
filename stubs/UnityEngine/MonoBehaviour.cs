// Stand-in for UnityEngine.MonoBehaviour: a script component. Engine finds its Awake, Start, Update
// and OnApplicationPause by reflection (private ones and base classes' included) and calls them as
// Unity does; StartCoroutine runs a coroutine up to its first yield at once, then Engine.Step resumes
// it after Update.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("StartCoroutine: routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            coroutine.Advance();
            if (!coroutine.done) Engine.coroutines.Add(coroutine);
            return coroutine;
        }
    }
}
