// Stand-in for 2D Toolkit's sliced sprite: only its colour is read and set.
using UnityEngine;

public class tk2dSlicedSprite : MonoBehaviour
{
    public Color color = Color.white;
}
