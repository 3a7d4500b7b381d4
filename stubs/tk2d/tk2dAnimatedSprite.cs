// Stand-in for 2D Toolkit's animated sprite: playing a clip shows the clip's name as its sprite.
public class tk2dAnimatedSprite : tk2dSprite
{
    public void Play(string name)
    {
        spriteId = GetSpriteIdByName(name);
    }
}
