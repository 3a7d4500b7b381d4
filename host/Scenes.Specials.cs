// The special guests that the restaurant day's spawner loads: yakuza, monk, sumo, ghost, idol with
// her bodyguards, and those that take the sumo's and the yakuza's codes in the last two chapters
// (Chong, Hobo). The tourist is an ordinary guest (Prefabs.NormalCustomer).
using UnityEngine;

public static partial class Prefabs
{
    /// <summary>A special guest: as an ordinary one (sprite, trigger collider, eating overlay) with its own script.</summary>
    static GameObject SpecialCustomer<T>(string name) where T : CustomerController, new()
    {
        GameObject root = Scenes.Obj(name);
        root.tag = "Customer";
        root.AddComponent<tk2dAnimatedSprite>().spriteId = root.GetComponent<tk2dAnimatedSprite>().GetSpriteIdByName(name.ToLower());
        root.AddComponent<BoxCollider>().isTrigger = true;
        root.AddComponent<T>().eatingOverlay = Scenes.Sprite("eatingOverlay", "eating_overlay", root);
        return root;
    }

    /// <summary>The sumo (and Chong), with the hand overlay that plays his smash.</summary>
    static GameObject SumoCustomer(string name)
    {
        GameObject root = SpecialCustomer<Sumo>(name);
        Sumo sumo = root.GetComponent<Sumo>();
        sumo.handOverlay = Scenes.Obj("handOverlay", root);
        sumo.handOverlay.AddComponent<tk2dAnimatedSprite>().spriteId = sumo.handOverlay.GetComponent<tk2dAnimatedSprite>().GetSpriteIdByName("smash_hand");
        return root;
    }

    static GameObject Special(string path)
    {
        string name = path.Substring("Customers/".Length);
        switch (name)
        {
            case "Yakuza":
            case "Hobo":
                return SpecialCustomer<Yakuza>(name);
            case "Monk":
                return SpecialCustomer<Monk>(name);
            case "Ghost":
                return SpecialCustomer<Ghost>(name);
            case "Idol":
                return SpecialCustomer<Idol>(name);
            case "Bodyguard":
                return SpecialCustomer<Bodyguard>(name);
            default: // "Sumo", "Chong"
                return SumoCustomer(name);
        }
    }
}
