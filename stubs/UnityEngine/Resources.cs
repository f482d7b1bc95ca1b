// Stand-in for UnityEngine.Resources: Load(path, type) reads Resources/<path>.json beside the
// program into a new instance of type (ScriptableObject.CreateInstance for ScriptableObjects) with
// JsonUtility.FromJsonOverwrite; null when there is no such file.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            var asset = typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance)
                ? ScriptableObject.CreateInstance(systemTypeInstance)
                : (Object)Activator.CreateInstance(systemTypeInstance, true);
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
            asset.name = Path.GetFileName(path);
            return asset;
        }
    }
}
