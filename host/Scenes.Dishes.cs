// The dish-washing minigame: RCDishes and the clean bowl that its stacks are made of.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The minigame: the controller with its intro panel, tutorial, ready text, clock, counters,
    /// faucet, water, pause and summary screens; the play field where the bowl goes from the
    /// spawner (right) into the sink (middle), is scrubbed with the sponge and is dragged out onto
    /// a station (left). The field's colliders stay clear of the centres of the button cells.
    /// </summary>
    static void Dishes()
    {
        GameObject camera = MainCamera();
        UICamera();
        SceneServices();
        DishesController dishes = Obj("DishesController").AddComponent<DishesController>();
        GameObject target = dishes.gameObject;
        dishes.objCamera = camera;

        dishes.loadout = Sprite("loadout", "dishes_intro");
        dishes.minigameText = Text("minigameText", "", dishes.loadout);
        dishes.cleanText = Text("cleanText", "", dishes.loadout);
        dishes.nextButton = Button("nextButton", target, "OnNextButtonPressed");
        dishes.tutorial = Sprite("tutorial", "dishes_tutorial");
        dishes.tutorial.SetActive(false);
        dishes.readyText = Sprite("readyText", "ready");
        dishes.readyText.transform.position = new Vector3(0, 400, 0);
        dishes.textTime = Text("textTime", "1:00");
        dishes.textScore = Text("textScore", "0");
        dishes.textScoreBar = Sprite("textScoreBar", "bowl_number1");
        dishes.faucetLeft = Sprite("faucetLeft", "tap_0");
        dishes.faucetLeft.transform.position = new Vector3(0, 20, 190);

        Button("OnPause", target, "OnPause");
        dishes.pauseScreen = Sprite("pauseScreen", "pause_screen");
        Button("OnResume", target, "OnResume", dishes.pauseScreen);
        Button("OnReset", target, "OnReset", dishes.pauseScreen);
        dishes.pauseScreen.SetActive(false);
        dishes.summaryScreen = DishesSummary();
        dishes.summaryScreen.SetActive(false);

        // The bowl is a trigger, so the sink, water, stations and sponge touch it and not each other.
        dishes.water = DishesPart("water", 0, -80, 190, 80, 60);
        dishes.water.tag = "Water";
        dishes.water.AddComponent<tk2dAnimatedSprite>();
        SetSprite(dishes.water, "water");
        dishes.water.AddComponent<WaterController>().water = dishes.water;
        DishesPart("SinkController", 0, -80, 100, 80, 60).AddComponent<SinkController>();
        for (int i = 1; i <= 3; i++) DishesPart("station" + i, -380, 100 - i * 100, 100, 60, 60).tag = "Station";

        // The dirty bowl waits hidden on the spawner; the spawner copies it when it is already out.
        GameObject bowl = DishesPart("bowl", 290, -80, 210, 60, 60);
        bowl.tag = "Bowl";
        bowl.GetComponent<BoxCollider>().isTrigger = true;
        bowl.AddComponent<PlateController>().dirtinessStart = 10;
        GameObject picture = Sprite("Sprite", "bowl_big_3", bowl);
        picture.AddComponent<MeshRenderer>().enabled = false;
        DishesPart("BowlSpawner", 290, -80, 100, 60, 60).AddComponent<BowlSpawner>().objPlate = bowl;

        dishes.objSponge = DishesPart("objSponge", 200, 200, 205, 30, 30);
        dishes.objSponge.tag = "Sponge";
        dishes.objSponge.AddComponent<SpongeController>();
        dishes.objSponge.AddComponent<TrailRenderer>().enabled = false;
    }

    /// <summary>A play-field object with a box collider of its own size, where the game expects it.</summary>
    static GameObject DishesPart(string name, float x, float y, float z, float width, float height)
    {
        GameObject go = Obj(name);
        go.transform.position = new Vector3(x, y, z);
        go.AddComponent<BoxCollider>().size = new Vector3(width, height, 1);
        return go;
    }

    /// <summary>The summary: stars with their lights, score, bowls, wallet, bars, headline and its five buttons.</summary>
    static GameObject DishesSummary()
    {
        DishesSummaryScreen summary = Obj("summaryScreen").AddComponent<DishesSummaryScreen>();
        GameObject root = summary.gameObject;
        summary.star1 = Sprite("star1", "star", root);
        summary.star2 = Sprite("star2", "star", root);
        summary.star3 = Sprite("star3", "star", root);
        summary.bright1 = Sprite("bright1", "bright", root);
        summary.bright2 = Sprite("bright2", "bright", root);
        summary.bright3 = Sprite("bright3", "bright", root);
        summary.score1 = Text("score1", "", root);
        summary.score2 = Text("score2", "", root);
        summary.totalMoney = Text("totalMoney", "", root);
        summary.scoreBar = Sprite("scoreBar", "score_bar", root);
        summary.starBar = Sprite("starBar", "bar", root);
        summary.topText = Sprite("topText", "top_text", root);
        foreach (string message in new[] { "OnReturnMenu", "OnRetry", "OnNextLevel", "OnPostFacebook", "OnPostTwitter" })
            Button(message, root, message, root);
        return root;
    }
}

public static partial class Prefabs
{
    /// <summary>A clean bowl of the stacks; the controller picks its picture.</summary>
    static GameObject CleanBowl()
    {
        return Scenes.Obj("CleanBowl").AddComponent<tk2dSprite>().gameObject;
    }
}
