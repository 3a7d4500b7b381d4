// What Resources.Load returns, and the prefabs that the splash scene's Essentials keeps alive.
// Each is built outside the scene, as a prefab asset is.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Prefabs
{
    /// <summary>
    /// Maps a Resources path to the builder for that prefab and passes the builder to
    /// Engine.BuildPrefab. Host.Start installs this method as Engine.resourceBuilder. Matching is
    /// on the exact path string, so a path with another letter case or an extra slash falls through
    /// to the default branch. Paths that share a builder are cut down before the call:
    /// "Customers/GirlSG" builds NormalCustomer("GirlSG") and "UI/GoldGain" builds
    /// Gain("GoldGain").
    /// </summary>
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
            case "WorldMap/ExtraLevelDialog":
                return Engine.BuildPrefab(ExtraLevelDialog);
            case "Shop/Premium_Shop":
                return Engine.BuildPrefab(PremiumShop);
            case "Customers/Customer":
                return Engine.BuildPrefab(CustomerSeat);
            case "Customers/Woman":
            case "Customers/Girl":
            case "Customers/Boy":
            case "Customers/Grampa":
            case "Customers/Granma":
            case "Customers/Man":
            case "Customers/Mario":
            case "Customers/John":
            case "Customers/Sis":
            case "Customers/Tourist":
            case "Customers/GirlSG":
            case "Customers/BoySG":
                // The folder prefix is cut off, so the guest is built under its short name.
                // NormalCustomer then lowercases that name to pick the sprite: "Customers/Boy"
                // gives an object named "Boy" that shows sprite "boy".
                return Engine.BuildPrefab(() => NormalCustomer(path.Substring("Customers/".Length)));
            case "Customers/Yakuza":
            case "Customers/Monk":
            case "Customers/Sumo":
            case "Customers/Ghost":
            case "Customers/Idol":
            case "Customers/Bodyguard":
            case "Customers/Chong":
            case "Customers/Hobo":
                // Unlike the ordinary guests, these pass the whole path, prefix included, to
                // Special.
                return Engine.BuildPrefab(() => Special(path));
            case "Thumb/OrderThumb":
                return Engine.BuildPrefab(OrderThumb);
            case "UI/GoldGain":
            case "UI/SilverGain":
            case "UI/CopperGain":
                // The object is named after the coin, so "UI/SilverGain" gives "SilverGain". All
                // three coins share one layout.
                return Engine.BuildPrefab(() => Gain(path.Substring("UI/".Length)));
            case "UI/Cross":
                return Engine.BuildPrefab(Cross);
            case "UI/Newspaper":
                return Engine.BuildPrefab(Newspaper);
            case "Shop/powerup":
                return Engine.BuildPrefab(Powerup);
            case "Bowls/Bowl":
                return Engine.BuildPrefab(Bowl);
            case "Drinks/Drinks":
                return Engine.BuildPrefab(Drink);
            case "UI/LoadingBar":
                return Engine.BuildPrefab(LoadingBar);
            case "UI/SummaryScreen":
                return Engine.BuildPrefab(SummaryScreen);
            case "Dishes/CleanBowl":
                return Engine.BuildPrefab(CleanBowl);
            default:
                // Any path under Ingredients/ is accepted without a list: "Ingredients/Pork"
                // builds Ingredient("Pork"), which shows sprite "ingredients_pork". Every other
                // unknown path yields null, as Resources.Load does for a missing asset, so callers
                // have to handle null.
                if (path.StartsWith("Ingredients/")) return Engine.BuildPrefab(() => Ingredient(path.Substring("Ingredients/".Length)));
                return null;
        }
    }

    /// <summary>The persistent objects that Essentials clones once and keeps across loads.</summary>
    public static GameObject[] Persistent()
    {
        // Eight prefabs, each a bare named object carrying one manager component. Only the
        // Localization prefab gets data filled in, through LanguageFiles. The array and its
        // prefabs are built anew on each call.
        return new[]
        {
            Engine.BuildPrefab(() => Scenes.Obj("GameData").AddComponent<GameData>().gameObject),
            Engine.BuildPrefab(() => Scenes.Obj("LevelData").AddComponent<LevelData>().gameObject),
            Engine.BuildPrefab(() => Scenes.Obj("AdsManager").AddComponent<AdsManager>().gameObject),
            Engine.BuildPrefab(() => Scenes.Obj("SocialController").AddComponent<SocialController>().gameObject),
            Engine.BuildPrefab(LanguageFiles),
            Engine.BuildPrefab(() => Scenes.Obj("RecipeController").AddComponent<RecipeController>().gameObject),
            Engine.BuildPrefab(() => Scenes.Obj("InAppManager").AddComponent<InAppManager>().gameObject),
            Engine.BuildPrefab(() => Scenes.Obj("CustomerData").AddComponent<CustomerData>().gameObject),
        };
    }

    static GameObject LanguageFiles()
    {
        Localization localization = Scenes.Obj("Localization").AddComponent<Localization>();
        // Only the English file is supplied, so languages holds a single entry. DataFile names
        // that asset "English" after its file name.
        localization.languages = new[] { DataFile("English.txt") };
        return localization.gameObject;
    }

    /// <summary>A text asset read from data/, as the editor imports it: named after the file.</summary>
    public static TextAsset DataFile(string file)
    {
        // Looks in a data folder under AppContext.BaseDirectory, not in the working directory.
        // File.ReadAllBytes throws if the file is absent, so a missing language file makes the
        // build fail. The extension is dropped from the asset's name, so "English.txt" becomes
        // "English".
        return new TextAsset { name = Path.GetFileNameWithoutExtension(file), bytes = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "data", file)) };
    }

    /// <summary>
    /// The photo book: three tabs stacked on one spot (their colliders side by side), a picture
    /// and a selector for each category, the shared name and description, one download button,
    /// and a gallery entry for every name the gallery knows. Each category's default entry fills the
    /// shared page at Start and the last one started wins, so the people, where the book opens, come last.
    /// </summary>
    static GameObject PhotoBook()
    {
        PhotoBookController book = Scenes.Obj("PhotoBook").AddComponent<PhotoBookController>();
        GameObject root = book.gameObject;
        // All three tabs send their messages to the book root, where PhotoBookController receives
        // OnPeopleTab, OnShopsTab and OnSpecialTab. The column number only spreads their colliders
        // apart.
        book.peopleTab = Tab("peopleTab", "OnPeopleTab", root, 0);
        book.shopsTab = Tab("shopsTab", "OnShopsTab", root, 1);
        book.specialTab = Tab("specialTab", "OnSpecialTab", root, 2);
        // Each picture starts on the first name of its category, and those are the same names the
        // gallery entries below use.
        book.peopleImage = Scenes.Sprite("peopleImage", "MCboy", root);
        book.shopImage = Scenes.Sprite("shopImage", "shop_1", root);
        book.specialImage = Scenes.Sprite("specialImage", "monk", root);
        book.normalSelector = Scenes.Sprite("normalSelector", "selector", root);
        book.shopSelector = Scenes.Sprite("shopSelector", "selector", root);
        book.specialSelector = Scenes.Sprite("specialSelector", "selector", root);
        book.nameText = Scenes.Text("nameText", "", root);
        book.descriptionText = Scenes.Text("descriptionText", "", root);
        // The download button gets no tk2dButton message. It carries DownloadLinkController, and
        // every gallery entry is given a reference to this one button.
        GameObject download = Scenes.Tappable("downloadButton", root);
        Scenes.SetSprite(download, "download-button");
        download.AddComponent<DownloadLinkController>();

        string[] normal = { "MCboy", "SGboy", "SGgirl" };
        string[] special = { "monk", "tourist", "yakuza", "ghost", "sumo", "idol", "bodyguard", "chong", "hobo", "sis", "john", "mario" };
        string[] shop = { "shop_1", "shop_2", "shop_3", "shop_4", "shop_5", "shop_6", "shop_7" };
        // The order of this outer loop decides which category's default entry fills the shared
        // page last. Reordering the loop changes what the book shows when it opens.
        foreach (string[] names in new[] { special, shop, normal })
        {
            foreach (string name in names)
            {
                // Each entry is an object named after its sprite, so Host commands reach it by
                // that name, for example "tap hobo".
                GalleryButtonController entry = Scenes.Tappable(name, root).AddComponent<GalleryButtonController>();
                Scenes.SetSprite(entry.gameObject, name);
                entry.name = name;
                // names == normal compares array references, not contents, so each entry takes the
                // category of the array it came from. This depends on the three arrays being
                // distinct objects.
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
        // Every tab sits at the same spot and only the collider centre moves, by 70 per column.
        // Host's ScreenPoint adds the scaled collider centre to the position, so with a scale of 1
        // it taps column 2 at x -300 + 140 = -160.
        tab.transform.localPosition = new Vector3(-300, 250, 0);
        // Scenes.Button must have given the tab a BoxCollider, because GetComponent returns null
        // otherwise and this line would throw.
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
        // The ramen picture is an animated sprite with nothing played yet. All the recipe buttons
        // share it.
        ramen.AddComponent<tk2dAnimatedSprite>();
        GameObject overlay = Scenes.Sprite("overlay", "bowl_large_overlay", root);
        GameObject textName = Scenes.Text("textName", "", root);
        GameObject textDescription = Scenes.Text("textDescription", "", root);
        // One button per recipe index, from 0 to RecipeController.NUMOFRECIPES - 1. The buttons
        // are named "OnClick0", "OnClick1" and so on, and Host finds them by those names.
        for (int i = 0; i < RecipeController.NUMOFRECIPES; i++)
        {
            GameObject button = Scenes.Tappable("OnClick" + i, root);
            // The tk2dButton is set up here directly, not through Scenes.Button. It sends OnClick
            // to the button itself, where RamenRecipeButton reads its own index.
            tk2dButton tk2d = button.AddComponent<tk2dButton>();
            tk2d.messageName = "OnClick";
            RamenRecipeButton recipe = button.AddComponent<RamenRecipeButton>();
            tk2d.targetObject = button;
            recipe.index = i;
            // Only the thumbnail belongs to the button. The selector, bowl, ramen, overlay and
            // both texts are the single shared objects made above, so every button drives the same
            // dish panel.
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
        // The postcard, house, unlock text and star hang under the box, so moving or deactivating
        // the box carries them along.
        dialog.postcard = Scenes.Sprite("postcard", "postcard", dialog.box);
        dialog.selectedHouse = Scenes.Sprite("selectedHouse", "building", dialog.box);
        dialog.unlockText = Scenes.Text("unlockText", "", dialog.box);
        dialog.requiredStarObj = Scenes.Sprite("requiredStarObj", "star", dialog.box);
        // The star count is a child of the star sprite, not of the box.
        dialog.requiredStarText = Scenes.Text("requiredStarText", "", dialog.requiredStarObj);
        // Both buttons are parented to the box but target the root, where ChapterDialogController
        // receives OnPurchaseResto and OnCloseDialog.
        dialog.buyButton = Scenes.Button("buyButton", root, "OnPurchaseResto", dialog.box);
        dialog.closeButton = Scenes.Button("closeButton", root, "OnCloseDialog", dialog.box);
        return root;
    }

    /// <summary>
    /// The level dialog: the city's header, the back button, ten days with their stars and the
    /// dishes minigame. The level shop sits on the same panel, 1360 to the right, and the panel
    /// slides from x -225 to -1585 to show it.
    /// </summary>
    static GameObject LevelDialog()
    {
        LevelDialogController dialog = Scenes.Obj("LevelDialog").AddComponent<LevelDialogController>();
        GameObject root = dialog.gameObject;
        LevelSelectController levels = Scenes.Obj("levelPanel", root).AddComponent<LevelSelectController>();
        // One object is both the LevelSelectController's object and the dialog's levelPanel. The
        // level shop is built under it below, so sliding this panel moves both pages together.
        GameObject panel = dialog.levelPanel = levels.gameObject;
        panel.transform.localPosition = new Vector3(-225, 0, 0);
        levels.dialog = root;
        levels.house = Scenes.Sprite("house", "building", panel);
        levels.postcard = Scenes.Sprite("postcard", "postcard", panel);
        levels.chapterStarText = Scenes.Text("chapterStarText", "", panel);
        // The back button targets the panel itself, so OnLevelDialogClose reaches
        // LevelSelectController, which holds the dialog root in levels.dialog.
        levels.backButton = Scenes.Button("backButton", panel, "OnLevelDialogClose", panel);
        for (int day = 1; day <= 10; day++)
        {
            // No target is given here; the next line points the tk2dButton at the button itself,
            // so OnClick reaches the LevelButton added after it. Days run from 1 to 10: "Day3" has
            // levelNum 3 and the label "Day 3".
            GameObject button = Scenes.Button("Day" + day, null, "OnClick", panel);
            button.GetComponent<tk2dButton>().targetObject = button;
            Scenes.SetSprite(button, "block1");
            LevelButton level = button.AddComponent<LevelButton>();
            level.levelNum = day;
            level.text = Scenes.Text("text", "Day " + day, button);
            level.starsArray = Stars(button);
        }
        // The minigame button is built like a day button, but it carries MinigameButton and its
        // own three stars.
        GameObject minigame = Scenes.Button("MinigameButton", null, "OnClick", panel);
        minigame.GetComponent<tk2dButton>().targetObject = minigame;
        Scenes.SetSprite(minigame, "minigame");
        MinigameButton dishes = minigame.AddComponent<MinigameButton>();
        dishes.text = Scenes.Text("text", "Dishes", minigame);
        dishes.starsArray = Stars(minigame);
        LevelShop(panel);
        return root;
    }

    /// <summary>The upgrade shop: the button that opens it, the wealth display and a button for every item.</summary>
    static void LevelShop(GameObject panel)
    {
        // The button that opens the shop sits on the level page, outside the shop object. It holds
        // the panel it slides and has a glow child and a sprite child.
        NormalShopButton open = Scenes.Tappable("NormalShopButton", panel).AddComponent<NormalShopButton>();
        open.levelPanel = panel;
        open.glow = Scenes.Sprite("glow", "shop_button_glow", open.gameObject);
        open.sprite = Scenes.Sprite("sprite", "shop_button1", open.gameObject);

        LevelShopController shop = Scenes.Obj("LevelShop", panel).AddComponent<LevelShopController>();
        GameObject root = shop.gameObject;
        root.transform.localPosition = new Vector3(1360, 0, 0);
        shop.levelPanel = panel;
        shop.selector = Scenes.Sprite("selector", "shop_selector", root);
        shop.selectedHouse = Scenes.Sprite("selectedHouse", "building", root);
        shop.itemName = Scenes.Text("itemName", "", root);
        shop.itemDesc = Scenes.Text("itemDesc", "", root);
        shop.itemPrice = Scenes.Text("itemPrice", "", root);
        shop.diamondIcon = Scenes.Sprite("diamondIcon", "diamond", root);
        // The shop has a camera object of its own, with a bare Camera component.
        shop.shopCamera = Scenes.Obj("shopCamera", root);
        shop.shopCamera.AddComponent<Camera>();
        // Named after their messages: the level panel has a backButton of its own.
        shop.backButton = Scenes.Button("OnBackButtonPressed", root, "OnBackButtonPressed", root);
        shop.purchaseButton = Scenes.Button("OnPurchaseButtonPress", root, "OnPurchaseButtonPress", root);
        shop.getDiamondButton = Scenes.Button("OnGetDiamond", root, "OnGetDiamond", root);
        // A wealth display inside the shop. PremiumShop and the restaurant loadout use the same
        // builder.
        WealthIndicator(root);
        // Five categories of four items make twenty buttons, "item0_0" to "item4_3". Each button
        // targets itself, so its ShopItemButton gets OnClick along with its own category and
        // itemId.
        for (int category = 0; category < 5; category++)
        {
            for (int id = 0; id < 4; id++)
            {
                GameObject button = Scenes.Button("item" + category + "_" + id, null, "OnClick", root);
                button.GetComponent<tk2dButton>().targetObject = button;
                ShopItemButton item = button.AddComponent<ShopItemButton>();
                item.category = category;
                item.itemId = id;
                item.sprite = Scenes.Sprite("sprite", "shop_box_item", button);
                item.icon = Scenes.Sprite("icon", "shop_item", button);
            }
        }
    }

    /// <summary>The coins and diamonds display; its texts start as the editor shows them, "¥0" and "0".</summary>
    public static void WealthIndicator(GameObject parent)
    {
        WealthIndicatorController wealth = Scenes.Obj("WealthIndicator", parent).AddComponent<WealthIndicatorController>();
        // WealthIndicatorController holds both texts, and these values are only their starting
        // text.
        wealth.moneyText = Scenes.Text("moneyText", "¥0", wealth.gameObject);
        wealth.diamondText = Scenes.Text("diamondText", "0", wealth.gameObject);
    }

    /// <summary>
    /// The premium shop: the store's four products with their prices, the free diamonds, the
    /// converter window, the processing page and the back button. Buttons are named after their
    /// messages.
    /// </summary>
    static GameObject PremiumShop()
    {
        PremiumShopController shop = Scenes.Obj("Premium_Shop").AddComponent<PremiumShopController>();
        GameObject root = shop.gameObject;
        shop.rotatingLight = Scenes.Sprite("rotatingLight", "light", root);
        // Ten messages, and each one becomes a button with that name targeting the root, so
        // shopItems[i] matches items[i].
        string[] items = { "OnBuyCoins1", "OnBuyCoins2", "OnBuyCoins3", "OnRemoveAds", "OnRestorePurchase", "OnFacebookPress", "OnTwitterPress", "OnRatePress", "OnDailyBonusPress", "OnConvertDiamond" };
        shop.shopItems = items.Select(message => Scenes.Button(message, root, message, root)).ToArray();
        // Price texts exist only for shopItems 0 to 3, which are OnBuyCoins1 to OnBuyCoins3 and
        // OnRemoveAds, and they start at "0.00". priceTexts[i] belongs to shopItems[i].
        shop.priceTexts = Enumerable.Range(0, 4).Select(i => Scenes.Text("priceText", "0.00", shop.shopItems[i])).ToArray();
        // The purchased overlay sits on shopItems[3], the OnRemoveAds button.
        shop.purchasedOverlay = Scenes.Sprite("purchasedOverlay", "purchased", shop.shopItems[3]);
        shop.backButton = Scenes.Button("OnBackButtonPress", root, "OnBackButtonPress", root);
        shop.processingPage = Scenes.Sprite("processingPage", "processing", root);
        shop.converterWindow = Scenes.Sprite("converterWindow", "converter", root);
        shop.convertText = Scenes.Text("convertText", "", shop.converterWindow);
        // The converter's yes and no buttons target the root and are kept in no field, so they can
        // be reached only by name.
        Scenes.Button("OnYesConvert", root, "OnYesConvert", shop.converterWindow);
        Scenes.Button("OnNoConvert", root, "OnNoConvert", shop.converterWindow);
        WealthIndicator(shop.converterWindow);
        return root;
    }

    /// <summary>The airport's dialog: Singapore, New York with its price, the processing page and the close button.</summary>
    static GameObject ExtraLevelDialog()
    {
        ExtraLevelController dialog = Scenes.Obj("ExtraLevelDialog").AddComponent<ExtraLevelController>();
        GameObject root = dialog.gameObject;
        // Both city buttons and the close button target the root, where ExtraLevelController
        // receives their messages. The New York price hangs under its own button.
        dialog.levelSG = Scenes.Button("levelSG", root, "OnSGPress", root);
        dialog.levelNY = Scenes.Button("levelNY", root, "OnNYPress", root);
        dialog.levelNYprice = Scenes.Text("levelNYprice", "", dialog.levelNY);
        dialog.closeButton = Scenes.Button("closeButton", root, "OnDialogClose", root);
        dialog.processingPage = Scenes.Sprite("processingPage", "processing", root);
        return root;
    }

    static GameObject[] Stars(GameObject parent)
    {
        GameObject[] stars = new GameObject[3];
        // Always three stars, named "star1" to "star3". LevelDialog calls this for each day and
        // for the minigame.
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
            // Each of the three buttons, "OnButton0Press" to "OnButton2Press", is named after its
            // message and sends it to the popup. Each gets an empty "label" text child, and
            // buttons[i] holds the i-th button.
            popup.buttons[i] = Scenes.Button("OnButton" + i + "Press", popup.gameObject, "OnButton" + i + "Press", popup.gameObject);
            Scenes.Text("label", "", popup.buttons[i]);
        }
        return popup.gameObject;
    }
}
