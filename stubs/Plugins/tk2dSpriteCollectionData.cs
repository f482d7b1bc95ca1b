// Stand-in for the 2D Toolkit tk2dSpriteCollectionData: a sprite collection that gives one stable
// id per sprite name (numbered in order of first request).
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
    readonly Dictionary<string, int> ids = new Dictionary<string, int>();

    public int GetSpriteIdByName(string name)
    {
        name ??= "";
        if (!ids.TryGetValue(name, out var id))
        {
            id = ids.Count;
            ids[name] = id;
        }
        return id;
    }
}
