// Stand-in for UnityEngine.SerializeField: marks a non-public field as serialized (copied by
// Instantiate, read by JsonUtility). No AttributeUsage restriction: the scripts also put it on methods.
using System;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute
    {
    }
}
