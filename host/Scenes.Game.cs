// The restaurant day, RCGame: LevelController and its HUD, the loadout, the pause and game-over
// screens, the customer spawner, and the prefabs the day loads.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Builds the restaurant scene in this order: cameras and services, the LevelController and the
    /// room, the HUD, the loadout, the pause and game-over screens, the spawner, then the kitchen,
    /// drinks and tutorial. Kitchen has to run after level.rack and level.table are set below,
    /// because it adds controllers to those two sprites.
    /// </summary>
    static void Game()
    {
        MainCamera();
        UICamera();
        SceneServices();

        LevelController level = Obj("LevelController").AddComponent<LevelController>();
        GameObject target = level.gameObject;
        // Tagged GameController, so any lookup by that tag finds this object.
        target.tag = "GameController";
        level.backgroundNight = Sprite("backgroundNight", "night");
        level.backgroundDay = Sprite("backgroundDay", "day");
        // DayToNightController goes on the day background, which is made after the night one.
        level.backgroundDay.AddComponent<DayToNightController>();
        level.wall = Sprite("wall", "wall");
        level.pantry = Sprite("pantry", "table");
        level.rack = Sprite("rack", "rack");
        level.table = Sprite("table", "servingtable");

        // The HUD: reputation, the clock, the earnings and the pause button.
        HealthController health = Obj("HealthController").AddComponent<HealthController>();
        // The heart is a LevelController field but hangs under the health object, so it moves and
        // hides with the HUD.
        level.heart = Sprite("heart", "heart-top-3", health.gameObject);
        health.repBar = Sprite("repBar", "rep_bar", health.gameObject);
        health.repBarCover = Sprite("repBarCover", "rep_bar_cover", health.gameObject);
        health.repChangeAnim = Obj("repChangeAnim", health.gameObject);
        health.repChangeAnim.AddComponent<tk2dAnimatedSprite>();
        health.repChangeAnim.SetActive(false);
        // One sprite serves as the star bar of both LevelController and HealthController.
        level.starBar = health.starBar = Sprite("starBar", "star-bar2", health.gameObject);
        health.goalText = Text("goalText", "", health.gameObject);
        // The timer and earnings texts are kept in no field; their view components sit on the text
        // objects themselves.
        Text("TimerView", "").AddComponent<TimerView>();
        Text("EarningsView", "").AddComponent<EarningsView>();
        // The pause button sends OnPause to LevelController.
        Button("OnPause", target, "OnPause");

        level.readyText = Sprite("readyText", "ready");
        // The ready and last-order pictures share one spot, 500 up at depth 20.
        level.readyText.transform.localPosition = new Vector3(0, 500, 20);
        level.lastOrderText = Sprite("lastOrderText", "last_order");
        level.lastOrderText.transform.localPosition = new Vector3(0, 500, 20);

        // The loadout, which Go destroys.
        LoadoutController loadout = Sprite("loadout", "loadout").AddComponent<LoadoutController>();
        level.loadout = loadout.gameObject;
        loadout.titleText = Text("titleText", "", level.loadout);
        loadout.objectiveText1 = Text("objectiveText1", "", level.loadout);
        loadout.objectiveText3 = Text("objectiveText3", "", level.loadout);
        loadout.selectors = new GameObject[3];
        string[] boosts = { "ToggleOchaBoost", "ToggleRepBoost", "ToggleCoinBoost" };
        // Three boost toggles that send their messages to the loadout. Each button carries a
        // "selector" sprite, and selectors[i] goes with boosts[i], so selectors[0] belongs to
        // ToggleOchaBoost.
        for (int i = 0; i < boosts.Length; i++)
            loadout.selectors[i] = Sprite("selector", "boost_selected", Button(boosts[i], level.loadout, boosts[i], level.loadout));
        // The loadout shows the player's wealth, using the same builder as the level shop.
        Prefabs.WealthIndicator(level.loadout);
        level.goButton = Button("goButton", target, "OnGoPress");

        PauseScreenController pause = Sprite("pauseScreen", "pause_screen").AddComponent<PauseScreenController>();
        level.pauseScreen = pause.gameObject;
        Button("OnResume", target, "OnResume", level.pauseScreen);
        Button("OnReset", target, "OnReset", level.pauseScreen);
        // Return-to-menu goes to the pause screen's own controller, while resume and reset go to
        // LevelController. All three buttons are children of the pause screen.
        Button("OnReturnMenu", level.pauseScreen, "OnReturnMenu", level.pauseScreen);
        pause.musicButton = Button("musicButton", level.pauseScreen, "OnToggleMusic", level.pauseScreen);
        // The music and sound buttons start with their "on" sprites.
        SetSprite(pause.musicButton, "music-on-button");
        pause.soundButton = Button("soundButton", level.pauseScreen, "OnToggleSound", level.pauseScreen);
        SetSprite(pause.soundButton, "sound-on-button");
        // Deactivated only after its children are added; deactivating the parent hides them too.
        level.pauseScreen.SetActive(false);

        level.gameOverScreen = Sprite("gameOverScreen", "game_over");
        // The game-over screen offers only reset and return to menu, both handled by
        // LevelController, and it starts hidden.
        Button("OnReset", target, "OnReset", level.gameOverScreen);
        Button("OnReturnMenu", target, "OnReturnMenu", level.gameOverScreen);
        level.gameOverScreen.SetActive(false);

        // The customer spawner gets no fields set here.
        Obj("CustomerSpawner").AddComponent<CustomerSpawner>();
        Kitchen(level);
        Drinks();
        Tutorial(level);
    }

    /// <summary>
    /// The drink tray with its six drink slots, and the green tea on the counter, which needs no
    /// tray.
    /// </summary>
    static void Drinks()
    {
        DrinkController drinks = Sprite("drinkTray", "tray").AddComponent<DrinkController>();
        GameObject tray = drinks.gameObject;
        // The drink tray sits at (0, -485, 200), the same spot as the stock tray that Kitchen
        // builds.
        tray.transform.localPosition = new Vector3(0, -485, 200);
        // The tray button sends OnDrinkButtonPress to the tray, and the tray text is a child of
        // that button.
        drinks.trayText = Text("trayText", "", Button("OnDrinkButtonPress", tray, "OnDrinkButtonPress", tray));
        for (int slot = 1; slot <= 6; slot++)
        {
            // Slots 1 to 6 are 90 apart, from x -210 for slot 1 to x 240 for slot 6, at y -445.
            // slotNumber keeps this 1-based number.
            DrinkSlots drink = Place(Obj("drink" + slot, tray), -300 + slot * 90, -445, 195).AddComponent<DrinkSlots>();
            drink.slotNumber = slot;
            drink.productImage = Sprite("productImage", "drink", drink.gameObject);
            // Quantity and queued quantity both start at "0", and the lid starts hidden.
            drink.quantityLabel = Text("quantityLabel", "0", drink.gameObject);
            drink.queueQuantityLabel = Text("queueQuantityLabel", "0", drink.gameObject);
            drink.Lid = Sprite("Lid", "drink_lid", drink.gameObject);
            drink.Lid.SetActive(false);
        }

        // The tea stands apart at (350, -200), tagged Ocha. It has slot number 0, below the tray's
        // 1 to 6, and its label starts at "3".
        GameObject tea = Place(Obj("ocha"), 350, -200, 150);
        tea.tag = "Ocha";
        Ocha ocha = tea.AddComponent<Ocha>();
        ocha.slotNumber = 0;
        ocha.productImage = Sprite("productImage", "drink", tea);
        ocha.quantityLabel = Text("quantityLabel", "3", tea);
    }

    /// <summary>
    /// The kitchen below the counter: three bowl stands, the rack's nine slots (six ingredients,
    /// then Shoyu, Shio and Spicy), the serving table, the trash can and the stock tray.
    /// </summary>
    static void Kitchen(LevelController level)
    {
        string[] sizes = { "small", "medium", "large" };
        for (int i = 0; i < sizes.Length; i++)
        {
            // Stands are 70 apart starting at x -420: small at -420, medium at -350, large at
            // -280. Each plays its size's refill animation, for example "medium_refill".
            GameObject stand = Place(Obj(sizes[i] + "Bowls"), -420 + i * 70, -250, 150);
            stand.AddComponent<tk2dAnimatedSprite>().Play(sizes[i] + "_refill");
            stand.AddComponent<BowlSlots>().bowlSize = sizes[i];
        }

        RackController rack = level.rack.AddComponent<RackController>();
        rack.ingredientRacks = new GameObject[9];
        // Soup IDs for rack slots 6, 7 and 8, in that order: slot 7 gets soups[1] = 12 and plays
        // "soup_12".
        int[] soups = { 13, 12, 14 };
        for (int slot = 0; slot < 9; slot++)
        {
            // Nine slots 50 apart, from x -180 to x 220, as children of the rack sprite. Each
            // slot's rackController is the rack GameObject, not the RackController component.
            GameObject go = Place(Obj("slot" + slot, level.rack), -180 + slot * 50, -200, 150);
            go.AddComponent<tk2dSprite>();
            IngredientSlots ingredients = go.AddComponent<IngredientSlots>();
            ingredients.slotNumber = slot;
            ingredients.rackController = level.rack;
            // Only slots 6 to 8 get an ingredient ID, a lid and a soup animation here; slots 0 to
            // 5 keep their defaults.
            if (slot > 5)
            {
                ingredients.ingredientID = soups[slot - 6];
                ingredients.lid = Sprite("lid", "soup_lid", go);
                ingredients.soupAnim = Obj("soupAnim", go);
                ingredients.soupAnim.AddComponent<tk2dAnimatedSprite>().Play("soup_" + soups[slot - 6]);
            }
            // ingredientRacks[slot] matches the slot's slotNumber.
            rack.ingredientRacks[slot] = go;
        }

        ServingTable table = level.table.AddComponent<ServingTable>();
        // The serving table's box is 120 by 60 at (0, -100, 200) and is made a trigger.
        Place(level.table, 0, -100, 200, 120, 60).GetComponent<BoxCollider>().isTrigger = true;
        table.bowlShadow = Sprite("bowlShadow", "bowl_shadow", level.table);
        table.bowlShadow.SetActive(false);

        // The trash can sits on the right at x 420, opposite the bowl stands, with a trigger
        // collider and an empty sprite.
        GameObject trash = Place(Obj("trashCan"), 420, -250, 150);
        trash.GetComponent<BoxCollider>().isTrigger = true;
        trash.AddComponent<tk2dSprite>();
        trash.AddComponent<TrashCanController>();

        ShopController shop = Sprite("stockTray", "tray").AddComponent<ShopController>();
        GameObject tray = shop.gameObject;
        tray.transform.localPosition = new Vector3(0, -485, 200);
        shop.rackController = level.rack;
        // The three tray buttons send their messages to the tray's ShopController, and each one
        // holds its own text.
        shop.trayText = Text("trayText", "", Button("OnShopButtonPress", tray, "OnShopButtonPress", tray));
        shop.normalDeliveryText = Text("normalDeliveryText", "", Button("OnNormalDeliveryPress", tray, "OnNormalDeliveryPress", tray));
        shop.expressDeliveryText = Text("expressDeliveryText", "", Button("OnExpressDeliveryPress", tray, "OnExpressDeliveryPress", tray));
        shop.totalOrderText = Text("totalOrderText", "0", tray);
        shop.shopItems = new GameObject[6];
        shop.shopLids = new GameObject[6];
        // Six stock tiles, "stock0" to "stock5". Each points to the tray GameObject as its
        // shopController and knows its own number. Each lid is a child of the tray, not of its
        // tile, and starts hidden; shopItems and shopLids share the same index.
        for (int slot = 0; slot < 6; slot++)
        {
            ShopItemController item = Tappable("stock" + slot, tray).AddComponent<ShopItemController>();
            item.shopController = tray;
            item.shopItemNumber = slot;
            item.image = Sprite("image", "shop_item", item.gameObject);
            item.nameText = Text("nameText", "", item.gameObject);
            item.priceText = Text("priceText", "", item.gameObject);
            item.itemHighlight = Sprite("itemHighlight", "highlight", item.gameObject);
            item.itemHighlight.SetActive(false);
            shop.shopItems[slot] = item.gameObject;
            shop.shopLids[slot] = Sprite("lid", "tray_lid", tray);
            shop.shopLids[slot].SetActive(false);
        }
    }
}

public static partial class Prefabs
{
    /// <summary>A seat; the spawner places one for each chair of the chapter.</summary>
    static GameObject CustomerSeat()
    {
        return Scenes.Obj("Customer").AddComponent<CustomerSeat>().gameObject;
    }

    /// <summary>An ordinary guest: its animated sprite and trigger collider, the eating overlay and two effect icons.</summary>
    static GameObject NormalCustomer(string name)
    {
        GameObject root = Scenes.Obj(name);
        root.tag = "Customer";
        // The animated sprite is added and then fetched back to look up a sprite id by the
        // lowercased name, so "GirlSG" looks up "girlsg".
        root.AddComponent<tk2dAnimatedSprite>().spriteId = root.GetComponent<tk2dAnimatedSprite>().GetSpriteIdByName(name.ToLower());
        root.AddComponent<BoxCollider>().isTrigger = true;
        NormalCustomer customer = root.AddComponent<NormalCustomer>();
        customer.eatingOverlay = Scenes.Sprite("eatingOverlay", "eating_overlay", root);
        // Two effect sprites share one name, so Host reaches the second one as "effect#2".
        customer.effects = new[] { Scenes.Sprite("effect", "effect", root), Scenes.Sprite("effect", "effect", root) };
        return root;
    }

    /// <summary>The order balloon: the balloon sprite with the dish and the drink.</summary>
    static GameObject OrderThumb()
    {
        // The balloon is the root sprite, and Food and Drink are its children.
        GameObject root = Scenes.Sprite("OrderThumb", "baloon1");
        Scenes.Sprite("Food", "food", root);
        Scenes.Sprite("Drink", "drink", root);
        return root;
    }

    /// <summary>A coin that rises over a customer with the amount paid.</summary>
    static GameObject Gain(string name)
    {
        // The object takes the coin's name, for example "GoldGain". Its coin animation is added
        // with nothing played.
        CoinIndicatorController coin = Scenes.Obj(name).AddComponent<CoinIndicatorController>();
        coin.coinAnim = Scenes.Obj("coinAnim", coin.gameObject);
        coin.coinAnim.AddComponent<tk2dAnimatedSprite>();
        coin.coinAmount = Scenes.Text("Amount", "", coin.gameObject);
        return coin.gameObject;
    }

    /// <summary>The cross of a wrong serve, which floats for a second.</summary>
    static GameObject Cross()
    {
        GameObject root = Scenes.Sprite("Cross", "cross");
        root.AddComponent<FloatingObjects>().duration = 1f;
        return root;
    }

    /// <summary>The newspaper that opens a special guest's first day.</summary>
    static GameObject Newspaper()
    {
        GameObject root = Scenes.Tappable("Newspaper");
        Scenes.SetSprite(root, "newspaper");
        // The tappable box is widened to 600 by 400 after Tappable creates it.
        root.GetComponent<BoxCollider>().size = new Vector3(600, 400, 1);
        root.AddComponent<NewspaperController>();
        return root;
    }

    /// <summary>
    /// A bowl from a stand: its overlay, five topping places, the noodles, the ramen and its
    /// puff and smoke.
    /// </summary>
    static GameObject Bowl()
    {
        GameObject root = Scenes.Sprite("Bowl", "bowl_small");
        root.tag = "Bowl";
        // The bowl's box is 40 by 40, and the Bowl tag marks it.
        root.AddComponent<BoxCollider>().size = new Vector3(40, 40, 1);
        Bowl bowl = root.AddComponent<Bowl>();
        bowl.bowlOverlay = Scenes.Sprite("bowlOverlay", "bowl_small_overlay", root);
        bowl.noodle = Scenes.Sprite("noodle", "ingredients_noodle", root);
        bowl.bowlIngredients = new GameObject[5];
        // Five topping places, all named "ingredient", stored in bowlIngredients 0 to 4.
        for (int i = 0; i < 5; i++) bowl.bowlIngredients[i] = Scenes.Sprite("ingredient", "ingredient", root);
        bowl.ramenAnimation = Scenes.Obj("ramenAnimation", root);
        bowl.ramenAnimation.AddComponent<tk2dAnimatedSprite>();
        bowl.ramenPoofAnimation = Scenes.Obj("ramenPoofAnimation", root);
        // The poof and smoke animations start playing as soon as the bowl is built.
        bowl.ramenPoofAnimation.AddComponent<tk2dAnimatedSprite>().Play("poof");
        bowl.ramenSmoke = Scenes.Obj("ramenSmoke", root);
        bowl.ramenSmoke.AddComponent<tk2dAnimatedSprite>().Play("smoke");
        bowl.ramenSmoke.AddComponent<RamenSmokeController>();
        return root;
    }

    /// <summary>An ingredient taken from the rack; its name is what the bowl reads.</summary>
    static GameObject Ingredient(string name)
    {
        // The object keeps the name as given, while the sprite uses it lowercased: "Pork" shows
        // "ingredients_pork" and ingredientName stays "Pork".
        GameObject root = Scenes.Sprite(name, "ingredients_" + name.ToLower());
        root.tag = "Ingredient";
        root.AddComponent<BoxCollider>().isTrigger = true;
        root.AddComponent<Ingredients>().ingredientName = name;
        return root;
    }

    /// <summary>A drink taken from its slot, which the guest under it receives.</summary>
    static GameObject Drink()
    {
        GameObject root = Scenes.Sprite("Drinks", "drink");
        root.AddComponent<BoxCollider>().isTrigger = true;
        root.AddComponent<Drink>();
        return root;
    }

    /// <summary>The bar over a stock tile while a normal delivery comes.</summary>
    static GameObject LoadingBar()
    {
        LoadingBarController bar = Scenes.Obj("LoadingBar").AddComponent<LoadingBarController>();
        bar.loadingBar = Scenes.Sprite("loadingBar", "loading_bar", bar.gameObject);
        // The bar starts with an x scale of 0, so it begins with no width.
        bar.loadingBar.transform.localScale = new Vector3(0, 1, 1);
        return bar.gameObject;
    }

    /// <summary>An upgrade bought in the level shop, placed in the restaurant.</summary>
    static GameObject Powerup()
    {
        GameObject root = Scenes.Obj("powerup");
        // The powerup holds only an empty animated sprite.
        root.AddComponent<tk2dAnimatedSprite>();
        return root;
    }
}
