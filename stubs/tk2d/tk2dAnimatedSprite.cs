// Stand-in for 2D Toolkit's animated sprite: playing a clip shows the clip's name as its sprite.
// Every clip ends a short fixed time after it starts, in scaled time, and then calls
// animationCompleteDelegate; playing the clip that is still playing does not restart it.
using UnityEngine;

public class tk2dAnimatedSprite : tk2dSprite
{
    public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);

    public AnimationCompleteDelegate animationCompleteDelegate;

    internal const float clipLength = 0.5f;
    bool playing;
    float played;

    public void Play(string name)
    {
        int clip = GetSpriteIdByName(name);
        if (playing && clip == spriteId) return;
        spriteId = clip;
        playing = true;
        played = 0;
    }

    /// <summary>Plays the shown clip again from its start.</summary>
    public void Play()
    {
        playing = true;
        played = 0;
    }

    /// <summary>Mirrors the sprite; the stand-in keeps the mirroring in its scale.</summary>
    public void FlipX()
    {
        scale = new Vector3(-scale.x, scale.y, scale.z);
    }

    void Update()
    {
        if (!playing) return;
        played += Time.deltaTime;
        if (played < clipLength) return;
        playing = false;
        if (animationCompleteDelegate != null) animationCompleteDelegate(this, spriteId);
    }
}
