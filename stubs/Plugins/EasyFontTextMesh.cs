// Stand-in for the EasyFontTextMesh plugin (a text label): nothing is drawn; it keeps Text, Size and
// the top / bottom font colours (SetColor sets both).
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
    [field: SerializeField] public string Text { get; set; } = "";
    [field: SerializeField] public float Size { get; set; } = 1f;
    [field: SerializeField] public Color FontColorTop { get; set; } = Color.white;
    [field: SerializeField] public Color FontColorBottom { get; set; } = Color.white;

    public void SetColor(Color color)
    {
        FontColorTop = color;
        FontColorBottom = color;
    }
}
