// Stand-in for 2D Toolkit's text mesh and font: the text it shows, its colour and font.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
    public tk2dFontData font;

    /// <summary>The real mesh is rebuilt here; the stand-in shows its text at once.</summary>
    public void Commit() { }
}

public class tk2dFontData : MonoBehaviour
{
}
