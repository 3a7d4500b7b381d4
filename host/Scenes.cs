// One builder a scene: the objects that the scene's scripts look up, with the fields they read.
// Objects are named after the inspector field that holds them; a button no field holds is
// named after the message it sends.
using System;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Builds the scene table from scratch: empties Engine.scenes, restarts the tappable cell
    /// counter at 0, then pairs each scene name with its builder, in the order listed.
    /// </summary>
    public static void Register()
    {
        // Clearing first means a second call leaves one pair per scene rather than adding every
        // pair again.
        Engine.scenes.Clear();
        // nextCell is reset only here, so the cells that Tappable hands out keep counting across
        // every scene and prefab built after registration.
        nextCell = 0;
        Add("RCSplashScreen", SplashScreen);
        Add("RCMainMenu", MainMenu);
        Add("RCCutscene", Cutscene);
        Add("RCWorldMap", WorldMap);
        Add("RCLoadingScreen", LoadingScreen);
        Add("RCGame", Game);
        Add("RCDishes", Dishes);
        Add("RCEnding", Ending);
    }

    /// <summary>
    /// Only the builder delegate is stored; nothing is constructed until the builder is invoked.
    /// </summary>
    static void Add(string name, Action build) { Engine.scenes.Add(new System.Collections.Generic.KeyValuePair<string, Action>(name, build)); }

    /// <summary>
    /// Of the builders in this file, only the splash screen creates Essentials and gives it the
    /// persistent objects from Prefabs.Persistent.
    /// </summary>
    static void SplashScreen()
    {
        MainCamera();
        Obj("Essentials").AddComponent<Essentials>().objectsToLoad = Prefabs.Persistent();
        SceneServices();
        SplashScreenController splash = Obj("SplashScreenController").AddComponent<SplashScreenController>();
        splash.logo = Sprite("logo", "logo");
        // The start button sends OnStartGame to the splash controller's own object.
        Button("OnStartGame", splash.gameObject, "OnStartGame");
    }

    static void MainMenu()
    {
        MainCamera();
        SceneServices();
        MainMenuController menu = Obj("MainMenuController").AddComponent<MainMenuController>();
        // Every menu button below that names target sends its message to the MainMenuController's
        // object.
        GameObject target = menu.gameObject;

        // The main page, with the pages that the panel slides into view around it.
        GameObject panel = menu.menuPanel = Obj("menuPanel");
        // Labelled returns the button it was given, so a button can be built, labelled and stored
        // in a field in one expression.
        Labelled(Button("OnNewGame", target, "OnNewGame", panel), "newGame");
        menu.continueButton = Labelled(Button("continueButton", target, "OnContinue", panel), "continue");
        menu.profileButton = Labelled(Button("profileButton", target, "OnProfile", panel), "profile");
        Labelled(Button("OnCredits", target, "OnCredits", panel), "credits");
        Button("OnPremium", target, "OnPremium", panel);
        Button("OnPhotoBook", target, "OnPhotoBook", panel);
        Button("OnRecipeBook", target, "OnRecipeBook", panel);
        Button("OnPostFacebook", target, "OnPostFacebook", panel);
        Button("OnPostTwitter", target, "OnPostTwitter", panel);
        Button("OnCompetition", target, "OnCompetition", panel);
        Button("OnCompetitionTutorial", target, "OnCompetitionTutorial", panel);
        // This button's message goes to the AdsManager singleton's object rather than the menu, so
        // AdsManager's Instance must already exist when the menu is built.
        Button("OnMoreGames", SingletonMonoBehaviour<AdsManager>.Instance.gameObject, "OnMoreGames", panel);
        menu.windmill = Button("windmill", target, "OnWindmillPress", panel);
        menu.antenna = Button("antenna", target, "OnAntennaPress", panel);
        menu.rotatingLight = Sprite("rotatingLight", "light", panel);
        Text("ProfileText", "", panel);

        menu.boyChar = Button("boyChar", target, "OnSelectBoy", panel);
        menu.girlChar = Button("girlChar", target, "OnSelectGirl", panel);
        menu.girlChar.transform.localScale = new Vector3(0.9f, 0.9f, 1);
        // The colour overlays are children of the two character buttons; the girl's starts hidden
        // and the boy's stays shown.
        menu.boyCharColor = Sprite("boyCharColor", "chara-boy-color", menu.boyChar);
        menu.girlCharColor = Sprite("girlCharColor", "chara-girl-color", menu.girlChar);
        menu.girlCharColor.SetActive(false);
        menu.charImage = Sprite("charImage", "chara-boy", panel);
        menu.arrow = Sprite("arrow", "arrow", panel);
        menu.nameText = Text("nameText", "", panel);

        ProfileController profiles = Obj("ProfileController", panel).AddComponent<ProfileController>();
        profiles.btnProfile = new GameObject[3];
        // Each of the three slots gets a Profile component and five texts whose names end in the
        // slot's index; for example, slot 1 sends OnProfile1 to the ProfileController and holds
        // ButtonTxt1 through StarsTxt1.
        for (int i = 0; i < 3; i++)
        {
            GameObject slot = profiles.btnProfile[i] = Button("OnProfile" + i, profiles.gameObject, "OnProfile" + i, panel);
            slot.AddComponent<Profile>();
            foreach (string label in new[] { "ButtonTxt", "ChapterTxt", "MoneyTxt", "DiamondTxt", "StarsTxt" }) Text(label + i, "", slot);
        }

        // The chrome that stays in view while the panel moves.
        menu.backButton = Button("backButton", target, "OnBackButtonPress");
        // The back and go buttons start inactive.
        menu.backButton.SetActive(false);
        menu.goButton = Labelled(Button("goButton", target, "OnStartGame"), "go");
        menu.goButton.SetActive(false);
        menu.exitButton = Button("exitButton", target, "OnExitGame");
        menu.musicButton = Button("musicButton", target, "OnToggleMusic");
        // Tappable adds no sprite, so SetSprite adds one here showing the music-on image.
        SetSprite(menu.musicButton, "music-on-button");
        menu.soundButton = Button("soundButton", target, "OnToggleSound");
        SetSprite(menu.soundButton, "sound-on-button");
    }

    static void WorldMap()
    {
        // The camera is kept so that the scroll bar below can be handed it.
        GameObject camera = MainCamera();
        SceneServices();
        Obj("ShopItemData").AddComponent<ShopItemData>();
        WorldMapController map = Obj("WorldMapController").AddComponent<WorldMapController>();
        GameObject target = map.gameObject;
        map.backgroundMap = Sprite("backgroundMap", "world_map");
        map.cloud1 = Sprite("cloud1", "cloud");
        map.cloud2 = Sprite("cloud2", "cloud");
        map.backButton = Button("backButton", target, "OnBackPressed");
        map.musicButton = Button("musicButton", target, "OnToggleMusic");
        SetSprite(map.musicButton, "music-on-button");
        map.soundButton = Button("soundButton", target, "OnToggleSound");
        SetSprite(map.soundButton, "sound-on-button");
        map.starIndicator = Sprite("starIndicator", "star");
        map.totalStarsText = Text("totalStarsText", "", map.starIndicator);

        string[] cities = { "hakodate", "kitakata", "fukuoka", "sapporo", "tokyo" };
        // Each marker's levelNum is its index in cities, so hakodate is 0 and tokyo is 4. Its
        // house sprite is "house_" plus the city name, and its title text is the city name.
        for (int i = 0; i < cities.Length; i++)
        {
            GameObject marker = Tappable(cities[i]);
            SetSprite(marker, "marker");
            marker.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
            MapCityController city = marker.AddComponent<MapCityController>();
            city.levelNum = i;
            city.house = Sprite("house", "house_" + cities[i], marker);
            city.titleText = Text("titleText", cities[i], marker);
            city.arrow = Sprite("arrow", "arrow", marker);
        }

        GameObject airport = Tappable("airport");
        SetSprite(airport, "airport");
        airport.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
        airport.AddComponent<AirportController>();

        // The camera's y range of 0 to 1000 and the bar's range of -200 to 200 are set on
        // ScrollBarController; how they relate is up to that script.
        ScrollBarController scrollBar = Sprite("scrollBar", "scroll_bar").AddComponent<ScrollBarController>();
        scrollBar.camera = camera;
        scrollBar.cameraMinY = 0;
        scrollBar.cameraMaxY = 1000;
        scrollBar.scrollbarMinY = -200;
        scrollBar.scrollbarMaxY = 200;
    }

    /// <summary>The story: LoadXmlData with its text asset, the two characters, their names and the dialogue box.</summary>
    static void Cutscene()
    {
        MainCamera();
        SceneServices();
        // LoadXmlData is given the Cutscene.xml data file as its GameAsset.
        Obj("LoadXmlData").AddComponent<LoadXmlData>().GameAsset = Prefabs.DataFile("Cutscene.xml");
        CutsceneController cutscene = Obj("CutsceneController").AddComponent<CutsceneController>();
        cutscene.background = Sprite("background", "background");
        cutscene.character1 = Sprite("character1", "character");
        cutscene.character2 = Sprite("character2", "character");
        cutscene.name1 = Text("name1", "");
        cutscene.name2 = Text("name2", "");
        cutscene.dialogBox = Sprite("dialogBox", "dialog_box");
        // The dialogue text is a child of the dialogue box.
        cutscene.dialogText = Text("dialogText", "", cutscene.dialogBox);
        Button("OnSkip", cutscene.gameObject, "OnSkip");
    }

    static void LoadingScreen()
    {
        MainCamera();
        SceneServices();
        LoadingScreenController loading = Obj("LoadingScreenController").AddComponent<LoadingScreenController>();
        loading.LoadingBar = Sprite("LoadingBar", "loading_bar");
        loading.HintText = Text("HintText", "");
    }

    /// <summary>The ending: the hero, the ending text (shown after five seconds) and the picture that takes the tap.</summary>
    static void Ending()
    {
        MainCamera();
        SceneServices();
        EndingController ending = Obj("EndingController").AddComponent<EndingController>();
        ending.mainChar = Sprite("mainChar", "ending-main-1");
        ending.endingText = Text("endingText", "");
        // The ending text starts inactive.
        ending.endingText.SetActive(false);
        Button("OnImageTap", ending.gameObject, "OnImageTap");
    }

    // ---- helpers shared with Prefabs ----

    /// <summary>What every scene has: its music, and the analytics that time the scene.</summary>
    public static void SceneServices()
    {
        // Every scene builder in this file except the splash screen calls this right after
        // creating its camera; the splash screen calls it after creating Essentials.
        Obj("MusicController").AddComponent<MusicController>();
        Obj("AnalyticsManager").AddComponent<AnalyticsManager>();
    }

    /// <summary>
    /// This is the next free cell for Tappable. It is shared by all builders and increases by one
    /// per tappable object.
    /// </summary>
    static int nextCell;

    /// <summary>
    /// With no parent, the object is created at the root of the scene.
    /// </summary>
    public static GameObject Obj(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// The "MainCamera" tag is the one Unity's Camera.main looks up.
    /// </summary>
    public static GameObject MainCamera() { return CameraObject("Main Camera", "MainCamera"); }

    /// <summary>The camera that the restaurant's and the minigame's popups are hit-tested through.</summary>
    public static void UICamera() { CameraObject("UICamera", "UICamera"); }

    /// <summary>
    /// The camera is added with Unity's default settings; nothing sets its position, projection or
    /// size here.
    /// </summary>
    static GameObject CameraObject(string name, string tag)
    {
        GameObject go = Obj(name);
        go.tag = tag;
        go.AddComponent<Camera>();
        return go;
    }

    public static GameObject Sprite(string name, string sprite, GameObject parent = null)
    {
        GameObject go = Obj(name, parent);
        SetSprite(go, sprite);
        return go;
    }

    public static void SetSprite(GameObject go, string sprite)
    {
        // An existing tk2dSprite is reused, so calling this on an object that already has one
        // changes its sprite instead of adding a second component.
        tk2dSprite s = go.GetComponent<tk2dSprite>() ?? go.AddComponent<tk2dSprite>();
        s.spriteId = s.GetSpriteIdByName(sprite);
    }

    public static GameObject Text(string name, string text, GameObject parent = null)
    {
        GameObject go = Obj(name, parent);
        // The text mesh starts with the given string, which most callers pass as empty so that
        // their scripts fill it.
        go.AddComponent<tk2dTextMesh>().text = text;
        return go;
    }

    /// <summary>Gives a button a label that shows the language file's text for the key.</summary>
    public static GameObject Labelled(GameObject button, string key)
    {
        // The label is a child named "label" with empty text. Its LanguageCustomizer carries the
        // key, and the button is returned for chaining.
        Text("label", "", button).AddComponent<LanguageCustomizer>().key = key;
        return button;
    }

    /// <summary>
    /// A tappable object with a collider, placed in a cell of its own, right of the screen where
    /// the play happens, so that no other collider covers its centre; z 100 in a scene, its
    /// parent's depth in a prefab. Objects that meet others in play are placed by their builder.
    /// </summary>
    public static GameObject Tappable(string name, GameObject parent = null)
    {
        GameObject go = Obj(name, parent);
        // The cell is taken and the counter is advanced, so no two tappables share a cell until
        // Register resets the counter.
        int cell = nextCell++;
        // Only the depth depends on the parent; x and y come from the cell alone.
        float z = parent == null ? 100 : parent.transform.position.z;
        // Cells run ten to a row, 95 apart in x, with rows stepping 60 down in y. Cell 0 sits at
        // (3000, 290) and cell 23 at (3000 + 3*95, 290 - 2*60) = (3285, 170).
        go.transform.position = new Vector3(3000 + cell % 10 * 95, 290 - cell / 10 * 60, z);
        // At 30 by 30, the collider is smaller than the 95 by 60 spacing of the cells, so
        // neighbouring tappables' colliders do not meet.
        go.AddComponent<BoxCollider>().size = new Vector3(30, 30, 1);
        return go;
    }

    /// <summary>Puts an object at a world position with a collider of the given size.</summary>
    public static GameObject Place(GameObject go, float x, float y, float z, float width = 40, float height = 40)
    {
        // An existing BoxCollider is resized rather than replaced; its size defaults to 40 by 40
        // and its depth is always 1.
        go.transform.position = new Vector3(x, y, z);
        BoxCollider box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, 1);
        return go;
    }

    /// <summary>
    /// A button is a tappable whose tk2dButton sends the message to target. Its name and its
    /// message may differ, as with continueButton, which sends OnContinue.
    /// </summary>
    public static GameObject Button(string name, GameObject target, string message, GameObject parent = null)
    {
        GameObject go = Tappable(name, parent);
        tk2dButton button = go.AddComponent<tk2dButton>();
        button.targetObject = target;
        button.messageName = message;
        return go;
    }
}
