// What Resources.Load returns, and the prefabs that the splash scene's Essentials keeps alive.
// Each is built outside the scene, as a prefab asset is.
using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Prefabs
{
    public static Object Build(string path)
    {
        switch (path)
        {
            case "UI/PopUpScreen":
                return Engine.BuildPrefab(PopUpScreen);
            case "MainMenu/Credits":
                return Engine.BuildPrefab(() => Scenes.Sprite("Credits", "credits"));
            case "MainMenu/PhotoBook":
                return Engine.BuildPrefab(PhotoBook);
            case "MainMenu/RecipeBook":
                return Engine.BuildPrefab(RecipeBook);
            case "WorldMap/ChapterSelect":
                return Engine.BuildPrefab(ChapterSelect);
            case "WorldMap/LevelDialog":
                return Engine.BuildPrefab(LevelDialog);
            default:
                return null;
        }
    }

    /// <summary>The persistent objects that Essentials clones once and keeps across loads.</summary>
    public static GameObject[] Persistent()
    {
        return new[]
        {
            Engine.BuildPrefab(() => Scenes.Obj("GameData").AddComponent<GameData>().gameObject),
            Engine.BuildPrefab(() => Scenes.Obj("LevelData").AddComponent<LevelData>().gameObject),
            Engine.BuildPrefab(() => Scenes.Obj("AdsManager").AddComponent<AdsManager>().gameObject),
            Engine.BuildPrefab(() => Scenes.Obj("SocialController").AddComponent<SocialController>().gameObject),
            Engine.BuildPrefab(LanguageFiles),
            Engine.BuildPrefab(() => Scenes.Obj("RecipeController").AddComponent<RecipeController>().gameObject),
        };
    }

    static GameObject LanguageFiles()
    {
        Localization localization = Scenes.Obj("Localization").AddComponent<Localization>();
        localization.languages = new[] { DataFile("English.txt") };
        return localization.gameObject;
    }

    /// <summary>A text asset read from data/, as the editor imports it: named after the file.</summary>
    public static TextAsset DataFile(string file)
    {
        return new TextAsset { name = Path.GetFileNameWithoutExtension(file), bytes = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "data", file)) };
    }

    /// <summary>
    /// The photo book: three tabs stacked on one spot (their colliders side by side), a picture
    /// and a selector for each category, the shared name and description, one download button,
    /// and a gallery entry for every name the gallery knows.
    /// </summary>
    static GameObject PhotoBook()
    {
        PhotoBookController book = Scenes.Obj("PhotoBook").AddComponent<PhotoBookController>();
        GameObject root = book.gameObject;
        book.peopleTab = Tab("peopleTab", "OnPeopleTab", root, 0);
        book.shopsTab = Tab("shopsTab", "OnShopsTab", root, 1);
        book.specialTab = Tab("specialTab", "OnSpecialTab", root, 2);
        book.peopleImage = Scenes.Sprite("peopleImage", "MCboy", root);
        book.shopImage = Scenes.Sprite("shopImage", "shop_1", root);
        book.specialImage = Scenes.Sprite("specialImage", "monk", root);
        book.normalSelector = Scenes.Sprite("normalSelector", "selector", root);
        book.shopSelector = Scenes.Sprite("shopSelector", "selector", root);
        book.specialSelector = Scenes.Sprite("specialSelector", "selector", root);
        book.nameText = Scenes.Text("nameText", "", root);
        book.descriptionText = Scenes.Text("descriptionText", "", root);
        GameObject download = Scenes.Tappable("downloadButton", root);
        Scenes.SetSprite(download, "download-button");
        download.AddComponent<DownloadLinkController>();

        string[] normal = { "MCboy", "SGboy", "SGgirl" };
        string[] special = { "monk", "tourist", "yakuza", "ghost", "sumo", "idol", "bodyguard", "chong", "hobo", "sis", "john", "mario" };
        string[] shop = { "shop_1", "shop_2", "shop_3", "shop_4", "shop_5", "shop_6", "shop_7" };
        foreach (string[] names in new[] { normal, special, shop })
        {
            foreach (string name in names)
            {
                GalleryButtonController entry = Scenes.Tappable(name, root).AddComponent<GalleryButtonController>();
                Scenes.SetSprite(entry.gameObject, name);
                entry.name = name;
                entry.category = names == normal ? "normal" : names == shop ? "shop" : "special";
                entry.detailImage = names == normal ? book.peopleImage : names == shop ? book.shopImage : book.specialImage;
                entry.selector = names == normal ? book.normalSelector : names == shop ? book.shopSelector : book.specialSelector;
                entry.nameText = book.nameText;
                entry.descriptionText = book.descriptionText;
                entry.downloadButton = download;
            }
        }
        return root;
    }

    static GameObject Tab(string name, string message, GameObject book, int column)
    {
        GameObject tab = Scenes.Button(name, book, message, book);
        tab.transform.localPosition = new Vector3(-300, 250, 0);
        tab.GetComponent<BoxCollider>().center = new Vector3(column * 70, 0, 0);
        return tab;
    }

    /// <summary>The recipe book: a button for each recipe index, sharing the dish panel and the selector.</summary>
    static GameObject RecipeBook()
    {
        GameObject root = Scenes.Obj("RecipeBook");
        GameObject selector = Scenes.Sprite("selector", "selector", root);
        GameObject bowl = Scenes.Sprite("bowl", "bowl_large", root);
        GameObject ramen = Scenes.Obj("ramen", root);
        ramen.AddComponent<tk2dAnimatedSprite>();
        GameObject overlay = Scenes.Sprite("overlay", "bowl_large_overlay", root);
        GameObject textName = Scenes.Text("textName", "", root);
        GameObject textDescription = Scenes.Text("textDescription", "", root);
        for (int i = 0; i < RecipeController.NUMOFRECIPES; i++)
        {
            GameObject button = Scenes.Tappable("OnClick" + i, root);
            tk2dButton tk2d = button.AddComponent<tk2dButton>();
            tk2d.messageName = "OnClick";
            RamenRecipeButton recipe = button.AddComponent<RamenRecipeButton>();
            tk2d.targetObject = button;
            recipe.index = i;
            recipe.thumbnail = Scenes.Sprite("thumbnail", "thumbnail", button);
            recipe.selector = selector;
            recipe.bowl = bowl;
            recipe.ramen = ramen;
            recipe.overlay = overlay;
            recipe.textName = textName;
            recipe.textDescription = textDescription;
        }
        return root;
    }

    /// <summary>The dialog that unlocks a city: its postcard, house, star requirement, buy and close buttons.</summary>
    static GameObject ChapterSelect()
    {
        ChapterDialogController dialog = Scenes.Obj("ChapterSelect").AddComponent<ChapterDialogController>();
        GameObject root = dialog.gameObject;
        dialog.box = Scenes.Sprite("box", "dialog_box", root);
        dialog.postcard = Scenes.Sprite("postcard", "postcard", dialog.box);
        dialog.selectedHouse = Scenes.Sprite("selectedHouse", "building", dialog.box);
        dialog.unlockText = Scenes.Text("unlockText", "", dialog.box);
        dialog.requiredStarObj = Scenes.Sprite("requiredStarObj", "star", dialog.box);
        dialog.requiredStarText = Scenes.Text("requiredStarText", "", dialog.requiredStarObj);
        dialog.buyButton = Scenes.Button("buyButton", root, "OnPurchaseResto", dialog.box);
        dialog.closeButton = Scenes.Button("closeButton", root, "OnCloseDialog", dialog.box);
        return root;
    }

    /// <summary>
    /// The level dialog: the city's header, the back button, ten days with their stars and the
    /// dishes minigame. The level shop goes beside the level panel.
    /// </summary>
    static GameObject LevelDialog()
    {
        LevelDialogController dialog = Scenes.Obj("LevelDialog").AddComponent<LevelDialogController>();
        GameObject root = dialog.gameObject;
        LevelSelectController levels = Scenes.Obj("levelPanel", root).AddComponent<LevelSelectController>();
        GameObject panel = dialog.levelPanel = levels.gameObject;
        levels.dialog = root;
        levels.house = Scenes.Sprite("house", "building", panel);
        levels.postcard = Scenes.Sprite("postcard", "postcard", panel);
        levels.chapterStarText = Scenes.Text("chapterStarText", "", panel);
        levels.backButton = Scenes.Button("backButton", panel, "OnLevelDialogClose", panel);
        for (int day = 1; day <= 10; day++)
        {
            GameObject button = Scenes.Button("Day" + day, null, "OnClick", panel);
            button.GetComponent<tk2dButton>().targetObject = button;
            Scenes.SetSprite(button, "block1");
            LevelButton level = button.AddComponent<LevelButton>();
            level.levelNum = day;
            level.text = Scenes.Text("text", "Day " + day, button);
            level.starsArray = Stars(button);
        }
        GameObject minigame = Scenes.Button("MinigameButton", null, "OnClick", panel);
        minigame.GetComponent<tk2dButton>().targetObject = minigame;
        Scenes.SetSprite(minigame, "minigame");
        MinigameButton dishes = minigame.AddComponent<MinigameButton>();
        dishes.text = Scenes.Text("text", "Dishes", minigame);
        dishes.starsArray = Stars(minigame);
        return root;
    }

    static GameObject[] Stars(GameObject parent)
    {
        GameObject[] stars = new GameObject[3];
        for (int i = 0; i < 3; i++) stars[i] = Scenes.Sprite("star" + (i + 1), "star", parent);
        return stars;
    }

    /// <summary>The message box: a text and three buttons, of which the code shows one, two or three.</summary>
    static GameObject PopUpScreen()
    {
        PopUpController popup = Scenes.Obj("PopUpScreen").AddComponent<PopUpController>();
        popup.popupText = Scenes.Text("popupText", "", popup.gameObject);
        popup.buttons = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            popup.buttons[i] = Scenes.Button("OnButton" + i + "Press", popup.gameObject, "OnButton" + i + "Press", popup.gameObject);
            Scenes.Text("label", "", popup.buttons[i]);
        }
        return popup.gameObject;
    }
}
