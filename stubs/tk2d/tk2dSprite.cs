// Stand-in for 2D Toolkit's sprite: a sprite id that names a placeholder image. Every sprite
// name gets an id the first time it is asked for; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    static readonly List<string> names = new List<string>();

    public int spriteId = -1;
    public Color color = Color.white;
    public Vector3 scale = new Vector3(1, 1, 1);

    public int GetSpriteIdByName(string name)
    {
        if (!names.Contains(name)) names.Add(name);
        return names.IndexOf(name);
    }

    /// <summary>The name of the shown sprite, for the host's look.</summary>
    internal string spriteName { get { return spriteId >= 0 && spriteId < names.Count ? names[spriteId] : null; } }
}
