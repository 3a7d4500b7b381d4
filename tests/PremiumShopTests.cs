/*
 * Opens the premium shop from the main menu, or the airport from the map, and checks store
 * queries, paid and unpaid purchases, restoring, free diamonds, the daily bonus, diamond
 * conversion and the extra cities. The store's answer is set through Store.answersPaid: while it
 * is not set, a confirmed purchase ends in the failure popup. Each test saves a fresh profile
 * through OpenPremium or SaveGame. Rewards are then checked both in GameData and in the saved
 * keys, and popups are answered with button 0 to confirm and button 1 to close.
 */
using System.Linq;
using InAppPurchase;
using UnityEngine;
using Xunit;

public class PremiumShopTests : GameTest
{
    /// <summary>
    /// Saves a profile with the given wealth, starts the menu and opens the premium shop.
    /// </summary>
    void OpenPremium(int money = 0, int diamond = 0)
    {
        SaveGame(money, diamond);
        OpenMenu();
        Run("tap OnPremium", "wait 0.5");
    }

    [Fact]
    public void TheShopShowsTheStoresPricesAndClosesByButtonOrBackKey()
    {
        OpenPremium();
        Assert.Contains("store: query diamonds_10, diamonds_30, diamonds_50, remove_ads, chapter_newyork", Output);
        tk2dTextMesh price = GameObject.Find("OnBuyCoins2").GetComponentInChildren<tk2dTextMesh>();
        // Before any price arrives the label is empty but fully opaque.
        Assert.Equal("", price.text);
        Assert.Equal(1f, price.color.a);

        Run("tap OnBackButtonPress", "wait 0.1");
        Assert.Null(GameObject.Find("Premium_Shop(Clone)"));
        Run("tap OnPremium", "wait 0.5", "back", "wait 0.1");
        Assert.Null(GameObject.Find("Premium_Shop(Clone)"));
        Run("tap OnCredits", "wait 1");
        // Opening the credits afterwards shows that the menu still works once the shop is closed.
        Assert.NotNull(GameObject.Find("Credits(Clone)"));
    }

    [Fact]
    public void TheShopShowsThePricesAgainWhenOpenedASecondTime()
    {
        OpenPremium();
        Run("tap OnBackButtonPress", "wait 0.1", "tap OnPremium", "wait 0.5");
        Assert.Equal(1f, GameObject.Find("OnBuyCoins2").GetComponentInChildren<tk2dTextMesh>().color.a);
    }

    [Fact]
    public void AnUnpaidPurchaseShowsTheFailureAndGrantsNothing()
    {
        OpenPremium();
        Run("tap OnBuyCoins1");
        Assert.Equal("Buy 10 diamonds?", Text("popupText"));
        Run("tap OnButton0Press");
        // The processing page covers the shop until the store answers, which has happened after
        // the short wait.
        Assert.NotNull(GameObject.Find("processingPage"));
        Run("wait 0.1");
        Assert.Null(GameObject.Find("processingPage"));
        Assert.Equal("The purchase failed.", Text("popupText"));
        Assert.Equal(0, GameData.Instance.diamond);

        // A failed ad removal keeps the ads and writes no key.
        Run("tap OnButton1Press", "tap OnRemoveAds", "tap OnButton0Press", "wait 0.1");
        Assert.False(GameData.Instance.hasRemovedAds);
        Assert.False(ES2.Exists("removedAds0"));
    }

    [Fact]
    public void EachPaidProductGrantsItsOwnReward()
    {
        string[] buttons = { "OnBuyCoins1", "OnBuyCoins2", "OnBuyCoins3" };
        int[] diamonds = { 10, 30, 50 };
        for (int i = 0; i < buttons.Length; i++)
        {
            // OpenPremium saves a profile with 0 diamonds each round, so each check sees only that
            // product's reward: 10, 30 or 50, never a running sum.
            OpenPremium();
            Store.answersPaid = true;
            Run("tap " + buttons[i], "tap OnButton0Press", "wait 0.1");
            Assert.Equal("Thank you for your purchase!", Text("popupText"));
            Assert.Equal(diamonds[i], ES2.Load<int>("diamond0"));
        }

        OpenPremium();
        Store.answersPaid = true;
        Run("tap OnRemoveAds", "tap OnButton0Press", "wait 0.1");
        Assert.True(ES2.Load<bool>("removedAds0"));
        Assert.NotNull(GameObject.Find("purchasedOverlay"));
        // Once ads are removed, its button shows the purchased overlay and a further tap opens no
        // popup.
        Run("tap OnButton1Press", "tap OnRemoveAds");
        Assert.Null(GameObject.Find("PopUpScreen(Clone)"));
    }

    [Fact]
    public void RestoringFindsNothingAndSaysSo()
    {
        OpenPremium();
        Run("tap OnRestorePurchase", "wait 0.1");
        Assert.Equal("Restore finished: every purchase the store holds for you is back.", Text("popupText"));
        Assert.Equal(0, GameData.Instance.diamond);
        Run("tap OnButton1Press", "wait 0.1");
        Assert.NotNull(GameObject.Find("OnBackButtonPress"));
        // The back key closes the restore popup and leaves the shop open.
        Run("tap OnRestorePurchase", "wait 0.1", "back");
        Assert.Null(GameObject.Find("popupText"));
        Assert.NotNull(GameObject.Find("OnBackButtonPress"));
    }

    [Fact]
    public void EachFreeDiamondIsPaidOncePerProfile()
    {
        OpenPremium();
        foreach (string button in new[] { "OnFacebookPress", "OnTwitterPress", "OnRatePress" })
        {
            Run("tap " + button);
            Assert.Equal("You received 1 diamond!", Text("popupText"));
            // A second tap on the same free diamond button opens no popup and pays nothing.
            Run("tap OnButton1Press", "tap " + button);
            Assert.Null(GameObject.Find("PopUpScreen(Clone)"));
        }
        Assert.Contains("open url: https://www.facebook.com/SampleStudio", Output);
        Assert.Contains("open url: https://twitter.com/SampleStudio", Output);
        Assert.Contains("open url: market://details?id=com.example.app", Output);
        Assert.Equal(3, ES2.Load<int>("diamond0"));

        // Restarting without a new save keeps the free diamonds already claimed, so the three taps
        // add nothing.
        OpenMenu();
        Run("tap OnPremium", "wait 0.5", "tap OnFacebookPress", "tap OnTwitterPress", "tap OnRatePress");
        Assert.Equal(3, GameData.Instance.diamond);
    }

    [Fact]
    public void TheDailyBonusPaysOnceADay()
    {
        OpenPremium();
        Run("tap OnDailyBonusPress", "tap OnDailyBonusPress");
        Assert.Equal(1, ES2.Load<int>("diamond0"));
        Assert.Equal("Come back tomorrow for another diamond.", Text("popupText"));

        // Moves the last bonus day one day back so that the next tap counts as a new day.
        GameData.Instance.lastDayReceivedDailyBonus = System.DateTime.Now.DayOfYear - 1;
        Run("tap OnButton1Press", "tap OnDailyBonusPress");
        Assert.Equal(2, GameData.Instance.diamond);
        Assert.Equal("You received 1 diamond!", Text("popupText"));
    }

    [Fact]
    public void ADiamondConvertsToTenThousandCoins()
    {
        OpenPremium(500, 1);
        // One diamond converts to 10000 coins: 500 becomes 10500. A second conversion with no
        // diamond left is refused with the wrong sound.
        Run("tap OnConvertDiamond", "wait 0.1", "tap OnYesConvert");
        Assert.Equal(10500, ES2.Load<int>("money0"));
        Assert.Equal("¥10500", Text("moneyText"));
        Run("tap OnYesConvert");
        Assert.Equal(0, GameData.Instance.diamond);
        Assert.Equal(10500, GameData.Instance.money);
        Assert.Contains("sound: wrong_sound", Output);
        Run("tap OnNoConvert", "wait 0.1");
        Assert.Null(GameObject.Find("converterWindow"));
    }

    [Fact]
    public void TheAirportFliesToSingaporeWhenTokyoIsOpenAndSellsNewYork()
    {
        SaveGame();
        OpenMap();
        // With only chapter 0 open, Singapore is refused with a hint.
        Run("tap airport", "wait 0.5", "tap levelSG", "wait 0.1");
        Assert.Equal("Open Tokyo first to fly to Singapore.", Text("popupText"));
        Run("tap OnButton1Press", "tap levelNY");
        Assert.Equal("Buy the New York restaurant?", Text("popupText"));
        Run("tap OnButton0Press", "wait 0.1");
        Assert.Equal("The purchase failed.", Text("popupText"));
        // Chapter index 6 is the New York restaurant sold at the airport, and an unpaid purchase
        // leaves it locked.
        Assert.False(GameData.Instance.unlockedChapters[6]);

        Store.answersPaid = true;
        Run("tap OnButton1Press", "tap levelNY", "tap OnButton0Press", "wait 0.1");
        Assert.True(ES2.LoadArray<bool>("unlockedChapters0")[6]);
        Run("tap OnButton1Press", "tap closeButton", "wait 0.1");
        Assert.Null(GameObject.Find("ExtraLevelDialog(Clone)"));

        // Saving again opens chapters 0 through 4, so the Singapore flight now goes and sets
        // chapter 5.
        SaveGame(0, 0, 4);
        OpenMap();
        Run("tap airport", "wait 0.5", "tap levelSG", "wait 1");
        Assert.Equal("postcard_singapore", SpriteOf("postcard"));
        Assert.Equal(5, LevelData.Instance.chapter);

        // Loading the map with the shop flag set opens the level shop, as after a summary.
        LevelData.Instance.goToLevelShop = true;
        Application.LoadLevel("RCWorldMap");
        Run("wait 2");
        Assert.Equal(-1585f, GameObject.Find("levelPanel").transform.position.x);
    }
}
