// Stand-in for the 2D Toolkit sprites tk2dBaseSprite, tk2dSprite and tk2dTiledSprite: nothing is
// drawn; a sprite remembers the name last given to SetSprite (CurrentSpriteName) and its color; a
// tiled sprite also keeps its dimensions.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField] string spriteName;

    [field: SerializeField] public Color color { get; set; } = Color.white;

    public string CurrentSpriteName => spriteName;

    public void SetSprite(string name)
    {
        spriteName = name;
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dTiledSprite : tk2dBaseSprite
{
    [field: SerializeField] public Vector2 dimensions { get; set; }
}
