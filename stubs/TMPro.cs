// Stand-in for TextMesh Pro's UI text, measured as half the font size a character wide and the
// font size a line high.
using System.Linq;
using UnityEngine;

namespace TMPro;

public class TextMeshProUGUI : MonoBehaviour
{
    public string text = "";
    public float fontSize;

    public Vector2 GetPreferredValues()
    {
        string[] lines = text.Split('\n');
        return new Vector2(lines.Max(line => line.Length) * fontSize / 2, lines.Length * fontSize);
    }
}
