// Stand-in for UnityEngine.AudioClip: a name and a length in seconds. Nothing sounds, so the host
// makes one directly: new AudioClip { name = "menu", length = 90f }.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; set; }
    }
}
