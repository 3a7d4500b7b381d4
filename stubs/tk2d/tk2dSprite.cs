// Stand-in for 2D Toolkit's sprite: a sprite id that names a placeholder image. Every sprite
// name gets an id the first time it is asked for; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    static readonly List<string> names = new List<string>();

    [SerializeField]
    int id = -1;

    public int spriteId
    {
        get { return id; }
        set { id = value; }
    }

    public int GetSpriteIdByName(string name)
    {
        if (!names.Contains(name)) names.Add(name);
        return names.IndexOf(name);
    }

    /// <summary>The name of the shown sprite, for the host's look.</summary>
    internal string spriteName { get { return id >= 0 && id < names.Count ? names[id] : null; } }
}
