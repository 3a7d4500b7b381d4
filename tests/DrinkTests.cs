/*
 * Checks the restaurant's drink bar. The drink tray takes turns with the kitchen and the stock
 * tray, and a tap on a slot queues a drink made in about a second. Each chapter opens more slots,
 * and a served drink changes money or reputation. Green tea (ocha) resets a waiting guest's
 * patience a limited number of times unless its boost is on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DrinkTests : RestaurantTest
{
    /// <summary>
    /// Reads a slot's stock from its component, while other checks read the label text.
    /// </summary>
    static int Stock(int slot) { return Named("drink" + slot).GetComponent<DrinkSlots>().ingredientQuantity; }

    [Fact]
    public void WhileTheDrinkTrayIsOpenTheKitchenAndStockTrayWait()
    {
        OpenDay(0, 2);
        StartDay();
        Run("tap OnDrinkButtonPress", "wait 0.2");
        // -151 is the drink tray's open height and -485 a closed tray's; while the drink tray is
        // open, a drag from the bowls puts no bowl out and the shop button leaves the stock tray
        // closed.
        Assert.Equal(-151f, Named("drinkTray").transform.localPosition.y);
        Run("drag smallBowls table", "tap OnShopButtonPress", "wait 0.2");
        Assert.Null(Named("Bowl(Clone)"));
        Assert.Equal(-485f, Named("stockTray").transform.localPosition.y);

        // Closing the drink tray frees the kitchen again.
        Run("tap OnDrinkButtonPress", "wait 0.2", "drag smallBowls table");
        Assert.Equal(-485f, Named("drinkTray").transform.localPosition.y);
        Assert.NotNull(BowlOnTable);
    }

    [Fact]
    public void ATapQueuesADrinkThatTheBarMakesInASecond()
    {
        OpenDay(0, 2);
        StartDay();
        Run("tap OnDrinkButtonPress", "wait 0.2", "tap drink2", "wait 0.2");
        Assert.NotNull(Named("drink2").transform.FindChild("LoadingBar(Clone)"));
        // The label reads 0 while the loading bar runs and 1 a second later.
        Assert.Equal("0", Named("drink2").transform.FindChild("quantityLabel").GetComponent<tk2dTextMesh>().text);
        Run("wait 1");
        Assert.Equal("1", Named("drink2").transform.FindChild("quantityLabel").GetComponent<tk2dTextMesh>().text);

        // One drink is already in stock, yet three more taps and three seconds leave 3, not 4.
        Run("tap drink2", "tap drink2", "tap drink2", "wait 3");
        Assert.Equal(3, Stock(2));
    }

    [Fact]
    public void ASlotSwitchedOffAndOnAgainStillCountsAndRefills()
    {
        OpenDay(0, 2);
        StartDay();
        GameObject tea = Named("ocha"), drink = Named("drink2");
        tea.SetActive(false);
        drink.SetActive(false);
        // Both slots are switched off for 0.2 seconds, then on again, and must still make the
        // drink and count the tea down.
        Run("wait 0.2");
        tea.SetActive(true);
        drink.SetActive(true);
        Run("tap OnDrinkButtonPress", "wait 0.2", "tap drink2", "wait 1.3");
        Assert.Equal(1, Stock(2));
        Assert.Equal("1", drink.transform.FindChild("quantityLabel").GetComponent<tk2dTextMesh>().text);
        Run("tap OnDrinkButtonPress", "wait 0.2");
        DragOnto(tea, WaitForCustomer().gameObject);
        // One cup of tea brings the label to 2.
        Assert.Equal("2", tea.transform.FindChild("quantityLabel").GetComponent<tk2dTextMesh>().text);
    }

    [Fact]
    public void EachChapterOpensItsOwnDrinkSlots()
    {
        // open[chapter] is how many slots are open; chapter 0 opens drink1 to drink3, and every
        // higher slot keeps its collider off and its lid shown.
        int[] open = { 3, 4, 5, 6 };
        for (int chapter = 0; chapter < open.Length; chapter++)
        {
            OpenDay(chapter, 2);
            for (int slot = 1; slot <= 6; slot++)
            {
                Transform drink = GameObject.Find("drinkTray").transform.FindChild("drink" + slot);
                Assert.Equal(slot <= open[chapter], drink.GetComponent<Collider>().enabled);
                Assert.Equal(slot > open[chapter], drink.FindChild("Lid").gameObject.activeSelf);
            }
        }
    }

    [Fact]
    public void TheOrderedDrinkPaysAndLetsAFedGuestLeaveAnUnorderedOneCostsHalfABar()
    {
        OpenDay(0, 2);
        StartDay();
        NormalCustomer guest = WaitForCustomer();
        TakeOrder(guest);
        // A drinkIndex of 0 means no drink, so the loop moves to another guest who has ordered, or
        // takes a new order, until one wants a drink.
        while (guest.drinkIndex == 0)
        {
            guest = Customers().FirstOrDefault(c => c != guest && c.hasOrdered) ?? guest;
            if (guest.drinkIndex == 0) TakeOrder(WaitForCustomer());
        }
        Cook(guest.customerOrder, guest.orderBowlSize);
        DragOnto(BowlOnTable, guest.gameObject);
        Run("wait 1");
        float food = Level.moneyEarned;
        Run("wait 6");
        Assert.True(guest);
        // A drink the guest did not order: drinkIndex 1, 2 and 3 map to 2, 3 and 1.
        int other = guest.drinkIndex % 3 + 1;
        ServeDrink(guest, other);
        // A wrong drink takes half of singleBarLength[0] off the full reputation of 100.
        Assert.Equal(100f - LevelData.Instance.singleBarLength[0] / 2, Level.reputation, 2);
        Assert.Contains("sound: wrong_sound", Output);

        float price = RecipeController.Instance.drinkRevenueArray[guest.drinkIndex];
        ServeDrink(guest, guest.drinkIndex);
        Run("wait 1.5");
        // The right drink pays its price times 1.5 on top of the food money, and the fed guest
        // then leaves.
        Assert.Equal(food + price * 1.5f, Level.moneyEarned);
        Assert.False(guest);
    }

    [Fact]
    public void ADrinkForAGuestWhoseDrinkIsServedOrWasNeverOrderedCostsHalfABar()
    {
        OpenDay(0, 2);
        StartDay();
        NormalCustomer guest = WaitForCustomer();
        TakeOrder(guest);
        // With any ordered drink served first and reputation still 100, the next drink for this
        // guest is one he does not want.
        if (guest.drinkIndex > 0) ServeDrink(guest, guest.drinkIndex);
        Assert.Equal(100f, Level.reputation);
        ServeDrink(guest, guest.drinkIndex % 3 + 1);
        Assert.Equal(100f - LevelData.Instance.singleBarLength[0] / 2, Level.reputation, 2);
        Assert.False(guest.receivedDrink);
    }

    [Fact]
    public void GreenTeaRefreshesAWaitingGuestThreeTimesOrForeverWithTheBoost()
    {
        OpenDay(0, 2);
        StartDay();
        NormalCustomer guest = WaitForCustomer();
        Run("wait 20");
        // After 20 seconds of waiting the multiplier is 2; a cup of tea resets patience to near
        // full and lifts it to 3.
        Assert.Equal(2, guest.earningMultiplier);
        DragOnto(Named("ocha"), guest.gameObject);
        Run("wait 0.3");
        Assert.InRange(guest.currPatienceTime, guest.patienceTime - 1, guest.patienceTime);
        Assert.Equal(3, guest.earningMultiplier);
        DragOnto(Named("ocha"), guest.gameObject);
        DragOnto(Named("ocha"), guest.gameObject);
        // Three cups empty the tea, and a fourth makes no drink and leaves the stock at 0.
        Assert.Equal(0, Named("ocha").GetComponent<Ocha>().ingredientQuantity);
        DragOnto(Named("ocha"), guest.gameObject);
        Assert.Null(Named("Drinks(Clone)"));
        Assert.Equal(0, Named("ocha").GetComponent<Ocha>().ingredientQuantity);

        OpenDay(0, 2, 0, 1);
        // With the tea boost on, the tea shows an unlimited picture and hides its count, and four
        // cups leave 99995, four under 99999.
        Run("tap ToggleOchaBoost");
        StartDay();
        Assert.Equal("unlimited_ocha", Named("ocha").transform.FindChild("productImage").GetComponent<tk2dSprite>().spriteName);
        // Turning the label's visibility into a string makes a failure report the word shown.
        Assert.Null(Named("ocha").transform.FindChild("quantityLabel").gameObject.activeSelf ? "shown" : null);
        guest = WaitForCustomer();
        for (int i = 0; i < 4; i++) DragOnto(Named("ocha"), guest.gameObject);
        Assert.Equal(99995, Named("ocha").GetComponent<Ocha>().ingredientQuantity);
    }
}
