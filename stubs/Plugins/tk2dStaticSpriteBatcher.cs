// Stand-in for the 2D Toolkit tk2dStaticSpriteBatcher and tk2dBatchedSprite: keeps the batched
// sprites and flags; Build draws nothing and generates no collider.
using System;
using UnityEngine;

public class tk2dStaticSpriteBatcher : MonoBehaviour
{
    public enum Flags
    {
        GenerateCollider = 1
    }

    public tk2dBatchedSprite[] batchedSprites = new tk2dBatchedSprite[0];

    [SerializeField] Flags flags;

    public void SetFlag(Flags flag, bool value)
    {
        if (value) flags |= flag;
        else flags &= ~flag;
    }

    public void Build()
    {
    }
}

[Serializable]
public class tk2dBatchedSprite
{
    public string name = "";
    public tk2dSpriteCollectionData spriteCollection;
    public int spriteId;
    public Vector3 position;
    public Vector3 localScale = Vector3.one;
    public Vector3 baseScale = Vector3.one;
    public Matrix4x4 relativeMatrix = Matrix4x4.identity;
}
