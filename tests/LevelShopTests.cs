/*
 * Opens the level shop for a city on the world map and checks its display, item selection, buying
 * with coins or diamonds, and the ways to leave it. Each test first saves a profile and, where
 * needed, saved grids of unlocked and purchased items. An item named itemR_C is read against cell
 * [R,C] of those 5 by 4 grids. Results are checked both in the live GameData and in the saved
 * keys, and through the horizontal position of the level panel, which reads -1585 while the shop
 * shows and -225 when the level dialog is back.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelShopTests : GameTest
{
    /// <summary>
    /// Builds a 5 by 4 grid with column 0 set in every row, then sets one cell for each (row,
    /// column) pair in the arguments. Grid(1, 1) sets [0..4,0] and [1,1]. A trailing unpaired value
    /// is ignored because the loop needs both members of a pair.
    /// </summary>
    static bool[,] Grid(params int[] cells)
    {
        bool[,] grid = new bool[5, 4];
        for (int i = 0; i < 5; i++) grid[i, 0] = true;
        for (int i = 0; i + 1 < cells.Length; i += 2) grid[cells[i], cells[i + 1]] = true;
        return grid;
    }

    void OpenShop()
    {
        // Taps the Hakodate building on the map and then its shop button.
        OpenMap();
        Run("tap hakodate", "wait 0.5", "tap NormalShopButton", "wait 1");
    }

    static float PanelX() { return GameObject.Find("levelPanel").transform.position.x; }

    /// <summary>
    /// Returns the child with the given name under the named shop item, such as its icon or box
    /// sprite.
    /// </summary>
    static GameObject Part(string item, string part) { return GameObject.Find(item).transform.FindChild(part).gameObject; }

    [Fact]
    public void TheShopShowsTheCityTheWealthAndEachItemsState()
    {
        SaveGame(20000, 3);
        ES2.Save(Grid(1, 1), "0unlockedItems0");
        ES2.Save(new bool[,] { { false, false, false, false }, { true, false, false, false }, { false, false, false, false }, { false, false, false, false }, { false, false, false, false } }, "0purchasedItems0");
        OpenShop();
        Assert.Equal(-1585f, PanelX());
        Assert.Equal("building_hakodate", GameObject.Find("LevelShop").transform.FindChild("selectedHouse").GetComponent<tk2dSprite>().spriteName);
        Assert.Equal("¥20000", Text("moneyText"));
        Assert.Equal("3", Text("diamondText"));
        // A bought item shows a white icon and an unlocked but unbought item shows a black one. A
        // locked item gets the locked box and no icon.
        Assert.Equal(Color.white, Part("item1_0", "icon").GetComponent<tk2dSprite>().color);
        Assert.Equal(Color.black, Part("item1_1", "icon").GetComponent<tk2dSprite>().color);
        Assert.Equal("shop_box_locked", Part("item1_2", "sprite").GetComponent<tk2dSprite>().spriteName);
        Assert.False(Part("item1_2", "icon").activeSelf);
    }

    [Fact]
    public void SelectingAnItemMovesTheSelectorAndDescribesIt()
    {
        SaveGame();
        ES2.Save(Grid(0, 3), "0unlockedItems0");
        OpenShop();
        Run("tap item2_0", "wait 1");
        Vector3 item = GameObject.Find("item2_0").transform.position, selector = GameObject.Find("selector").transform.position;
        // The selector settles 4 units left of and 3 units above the chosen item.
        Assert.Equal(new[] { item.x - 4, item.y + 3 }, new[] { selector.x, selector.y });
        Assert.Equal(new[] { "Bookshelves 1", "Decorates the walls: guests think better of the shop.", "¥7000" }, new[] { Text("itemName"), Text("itemDesc"), Text("itemPrice") });
        Assert.Null(GameObject.Find("diamondIcon"));

        // Item 0_3 is priced in diamonds, shown as a bare "2" with the diamond icon. A locked item
        // such as 1_2 can still be selected and described.
        Run("tap item0_3");
        Assert.Equal("2", Text("itemPrice"));
        Assert.NotNull(GameObject.Find("diamondIcon"));
        Run("tap item1_2");
        Assert.Equal("Lantern 4", Text("itemName"));
    }

    [Fact]
    public void BuyingPaysOpensTheNextTierAndIsReported()
    {
        List<string> upgrades = new List<string>();
        EventsManager.AnalyticsCheckUpgradePurchaseHandler report = (chapter, day, name) => upgrades.Add(chapter + " " + name);
        // The handler is removed in the finally block so that it does not collect reports from
        // later tests.
        EventsManager.onAnalyticsCheckUpgradePurchaseE += report;
        try
        {
            SaveGame(6000);
            OpenShop();
            Run("tap item1_0", "tap OnPurchaseButtonPress", "wait 0.1");
            // Buying item 1_0 takes 5000 of 6000 coins, saves the purchase and unlocks the next
            // cell in the row, [1,1].
            Assert.Equal(1000, ES2.Load<int>("money0"));
            Assert.True(ES2.Load2DArray<bool>("0purchasedItems0")[1, 0]);
            Assert.True(ES2.Load2DArray<bool>("0unlockedItems0")[1, 1]);
            Assert.Equal("¥1000", Text("moneyText"));
            Assert.Equal(Color.white, Part("item1_0", "icon").GetComponent<tk2dSprite>().color);
            Assert.Equal(new[] { "1 item_0_1_0" }, upgrades);

            // Buying the owned item again, then item 1_1 with only 1000 left, must both fail. This
            // leaves two wrong sounds, no change and still one report.
            Run("tap OnPurchaseButtonPress", "tap item1_1", "tap OnPurchaseButtonPress");
            Assert.Equal(1000, GameData.Instance.money);
            Assert.False(GameData.Instance.purchasedItems[0][1, 1]);
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(Output, "sound: wrong_sound").Count);
            Assert.Single(upgrades);
        }
        finally { EventsManager.onAnalyticsCheckUpgradePurchaseE -= report; }
    }

    [Fact]
    public void DiamondPricesTakeDiamondsAndTheLastTierOpensNothing()
    {
        SaveGame(50000, 1);
        ES2.Save(Grid(0, 3), "0unlockedItems0");
        OpenShop();
        // One diamond cannot pay a price of 2, so nothing is bought and the coins stay untouched.
        Run("tap item0_3", "tap OnPurchaseButtonPress");
        Assert.False(GameData.Instance.purchasedItems[0][0, 3]);
        Assert.Equal(50000, GameData.Instance.money);

        GameData.Instance.diamond = 2;
        Run("tap OnPurchaseButtonPress");
        Assert.True(GameData.Instance.purchasedItems[0][0, 3]);
        Assert.Equal(0, ES2.Load<int>("diamond0"));
        Assert.Equal(50000, GameData.Instance.money);
        // Buying the column 3 item unlocks nothing further in the grid.
        Assert.False(GameData.Instance.unlockedItems[0][1, 1]);
    }

    [Fact]
    public void BackClosesOnlyTheShop()
    {
        SaveGame();
        OpenShop();
        // The back button and the back key both return the panel to the level dialog, not to the
        // bare map.
        Run("tap OnBackButtonPressed", "wait 1");
        Assert.Equal(-225f, PanelX());
        Run("tap NormalShopButton", "wait 1", "back", "wait 1");
        Assert.Equal(-225f, PanelX());
        Assert.NotNull(GameObject.Find("LevelDialog(Clone)"));
    }

    [Fact]
    public void GetDiamondsOpensThePremiumShopAndItsCloseGivesTheShopBack()
    {
        SaveGame(6000);
        OpenShop();
        Run("tap OnGetDiamond", "wait 0.5");
        Assert.NotNull(GameObject.Find("Premium_Shop(Clone)"));
        // While the premium shop is open the shop camera is gone, and the purchase button there
        // does not buy the selected shop item.
        Assert.Null(GameObject.Find("shopCamera"));
        Run("tap OnPurchaseButtonPress");
        Assert.Equal(6000, GameData.Instance.money);

        Run("back", "wait 0.1");
        Assert.Null(GameObject.Find("Premium_Shop(Clone)"));
        // After the premium shop closes, the level shop is back in place and a normal purchase
        // still goes through.
        Assert.Equal(-1585f, PanelX());
        Run("tap item1_0", "tap OnPurchaseButtonPress");
        Assert.Equal(1000, GameData.Instance.money);
    }

    [Fact]
    public void AfterTheSummaryChoseTheShopTheMapReopensIt()
    {
        SaveGame(0, 0, 1);
        OpenMap();
        // Setting the chapter and the shop flag before loading the map scene makes the map open
        // straight into that chapter's shop. The flag is then cleared, so this happens only once.
        LevelData.Instance.chapter = 1;
        LevelData.Instance.goToLevelShop = true;
        Application.LoadLevel("RCWorldMap");
        Run("wait 2");
        Assert.Equal("building_kitakata", GameObject.Find("LevelShop").transform.FindChild("selectedHouse").GetComponent<tk2dSprite>().spriteName);
        Assert.Equal(-1585f, PanelX());
        Assert.False(LevelData.Instance.goToLevelShop);

        Run("back", "wait 1");
        Assert.NotNull(GameObject.Find("LevelDialog(Clone)"));
        Assert.Equal(-225f, PanelX());
    }
}
