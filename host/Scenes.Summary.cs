// The summary that closes a restaurant day, which LevelController's End state loads.
using UnityEngine;

public static partial class Prefabs
{
    /// <summary>
    /// The day's summary: three stars with their lights, the six score texts (earnings, expenses,
    /// tea bonus, total, high score, wallet), the headline and its six buttons.
    /// </summary>
    static GameObject SummaryScreen()
    {
        SummaryScreenController summary = Scenes.Obj("SummaryScreen").AddComponent<SummaryScreenController>();
        GameObject root = summary.gameObject;
        summary.star1 = Scenes.Sprite("star1", "star", root);
        summary.star2 = Scenes.Sprite("star2", "star", root);
        summary.star3 = Scenes.Sprite("star3", "star", root);
        summary.bright1 = Scenes.Sprite("bright1", "bright", root);
        summary.bright2 = Scenes.Sprite("bright2", "bright", root);
        summary.bright3 = Scenes.Sprite("bright3", "bright", root);
        summary.scores = new GameObject[6];
        for (int i = 0; i < 6; i++) summary.scores[i] = Scenes.Text("scores" + i, "", root);
        summary.topText = Scenes.Sprite("topText", "top_text", root);
        foreach (string message in new[] { "OnReturnMenu", "OnRetry", "OnNextLevel", "OnShopPress", "OnPostFacebook", "OnPostTwitter" })
            Scenes.Button(message, root, message, root);
        return root;
    }
}
