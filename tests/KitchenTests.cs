/*
 * Drives a restaurant day through its on-screen controls and checks cooking, serving, refusing,
 * trashing and restocking. Each test opens and starts a day, then mixes typed commands with helper
 * steps such as cooking, dragging onto a target and waiting. A wait lets game time pass, so an
 * assert after a wait sees the state once timers have run. Results are read back from the bowl on
 * the table, the ingredient slots, the level's money and reputation, and the sound lines caught in
 * the output.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class KitchenTests : RestaurantTest
{
    /// <summary>
    /// Reads the quantity held by the IngredientSlots on the object named "slot" plus the number,
    /// so Stock(2) reads "slot2". The asserts compare these counts after each cooking or delivery
    /// step.
    /// </summary>
    static int Stock(int slot) { return Named("slot" + slot).GetComponent<IngredientSlots>().ingredientQuantity; }

    [Fact]
    public void ARecipeOfTheChapterMakesItsDishAndAnythingElseFails()
    {
        OpenDay(0, 2);
        StartDay();
        // Cooks entry 3 of the chapter's recipe array in the medium size, so the bowl must record
        // recipe index 3 and show that dish's sprite, smoke and completion sound.
        Cook(RecipeController.Instance.recipeArray[3], "medium");
        Bowl bowl = BowlOnTable.GetComponent<Bowl>();
        Assert.Equal(3, bowl.recipeIndex);
        Assert.Equal("futaba_beef", bowl.ramenAnimation.GetComponent<tk2dSprite>().spriteName);
        Assert.True(bowl.ramenSmoke.activeSelf);
        Assert.Contains("sound: ramen_complete", Output);
        // Cooking this recipe leaves slots 0 and 1 at 9 and slot 2 at 8.
        Assert.Equal(new[] { 9, 9, 8 }, new[] { Stock(0), Stock(1), Stock(2) });

        // The tap on the trash can removes the finished bowl, as the trash test also checks, so
        // the next Cook starts at an empty table.
        DragOnto(Named("trashCan"), Named("trashCan"));
        Run("tap trashCan");
        // This ingredient string is expected to match none of the chapter's recipes, so the bowl
        // shows the "fail" sprite and the wrong_ramen sound plays.
        Cook("100003000000100", "small");
        Assert.Equal("fail", BowlOnTable.GetComponent<Bowl>().ramenAnimation.GetComponent<tk2dSprite>().spriteName);
        Assert.Contains("sound: wrong_ramen", Output);
    }

    [Fact]
    public void ServingTheRightDishPaysTipsFeedsTheGuestAndLeavesADirtyBowl()
    {
        OpenDay(0, 2, 0, 2);
        // The coin boost is switched on before the day starts. The expected pay below is the
        // recipe's revenue times 2 times 1.5, so a revenue of 100 must give 300.
        Run("tap ToggleCoinBoost");
        StartDay();
        NormalCustomer guest = WaitForCustomer();
        TakeOrder(guest);
        // The revenue entry sits at the same index as the guest's order in the recipe array, so
        // both arrays must stay aligned.
        float price = RecipeController.Instance.ramenRevenueArray[System.Array.IndexOf(RecipeController.Instance.recipeArray, guest.customerOrder)];
        Cook(guest.customerOrder, guest.orderBowlSize);
        DragOnto(BowlOnTable, guest.gameObject);
        Run("wait 1");
        Assert.Equal(price * 2 * 1.5f, Level.moneyEarned);
        Assert.Equal("eating", guest.GetComponent<tk2dSprite>().spriteName);
        Run("wait 6");
        // Once the guest has eaten, the first active object carrying a Bowl is taken to be the
        // dirty bowl left at the seat.
        Bowl dirty = Engine.Active().Select(go => go.GetComponent<Bowl>()).First(b => b != null);
        Assert.EndsWith("_dirty", dirty.GetComponent<tk2dSprite>().spriteName);
        CustomerSpawner spawner = Named("CustomerSpawner").GetComponent<CustomerSpawner>();
        // The free seat count is taken while the guest is still seated. The seat is only expected
        // back after the dirty bowl is cleared, giving exactly one more.
        int free = spawner.emptySeatList.Count;
        // A drink is served only when the guest wanted one (drinkIndex above 0); otherwise the
        // guest leaves without it.
        if (guest.drinkIndex > 0) ServeDrink(guest, guest.drinkIndex);
        Run("wait 1.5");
        // A destroyed Unity object compares as false, so this checks that the guest has left the
        // scene.
        Assert.False(guest);
        TapOn(dirty.gameObject);
        Run("wait 0.1");
        Assert.False(dirty);
        Assert.Equal(free + 1, spawner.emptySeatList.Count);
    }

    [Fact]
    public void AWrongDishOrSizeIsRefusedWithACrossAndHalfABar()
    {
        OpenDay(0, 2);
        StartDay();
        NormalCustomer guest = WaitForCustomer();
        TakeOrder(guest);
        // Picks a size the guest did not order: a small order gets large, and any other order gets
        // small.
        string size = guest.orderBowlSize == "small" ? "large" : "small";
        Cook(guest.customerOrder, size);
        GameObject bowl = BowlOnTable;
        Vector3 onTable = bowl.transform.position;
        DragOnto(bowl, guest.gameObject);
        Run("wait 0.3");
        // One refusal costs half of the first bar length from a full reputation of 100. The bowl
        // also stays where it stood and no money is paid.
        Assert.Equal(100f - LevelData.Instance.singleBarLength[0] / 2, Level.reputation, 2);
        Assert.NotNull(Named("Cross(Clone)"));
        Assert.Contains("sound: wrong_sound", Output);
        Assert.Equal(onTable, bowl.transform.position);
        Assert.Equal(0f, Level.moneyEarned);
    }

    [Fact]
    public void ATapOnAStandOrRackLeavesNothingAndTheNextReleaseAndDragStillWork()
    {
        OpenDay(0, 2);
        StartDay();
        // Taps on the bowl stand and on slot 0, without a drag, must spawn no bowl and no noodles.
        // A later drag from the small bowls must still place a ready bowl.
        Run("tap largeBowls", "wait 0.2", "tap slot0", "wait 0.2");
        Assert.Null(Named("Bowl(Clone)"));
        Assert.Null(Named("Noodle(Clone)"));
        Run("tap trashCan", "wait 0.2");
        Run("drag smallBowls table");
        Assert.Equal("small", BowlOnTable.GetComponent<Bowl>().size);
        Assert.True(Level.bowlIsReady);
    }

    [Fact]
    public void TheTrashTakesTheBowlAndPaysBackWithItsUpgrade()
    {
        // Marks cell [4,3] of the 5 by 4 purchase grid as bought before the day opens, which is
        // the upgrade the trash refund depends on.
        bool[,] bought = new bool[5, 4];
        bought[4, 3] = true;
        ES2.Save(bought, "0purchasedItems0");
        OpenDay(0, 2);
        StartDay();
        Cook("120000000000000", "small");
        DragOnto(BowlOnTable, Named("trashCan"));
        Run("wait 0.2");
        Assert.Null(Named("Bowl(Clone)"));
        Assert.False(Level.bowlIsReady);
        // Dragging this first bowl into the trash returns 100. Tapping the trash on the second
        // bowl then adds 20, which gives the total of 120.
        Assert.Equal(100f, Level.moneyEarned);

        Cook("100000000000000", "small");
        Run("tap trashCan", "wait 0.2");
        Assert.Null(Named("Bowl(Clone)"));
        Assert.Equal(120f, Level.moneyEarned);
    }

    [Fact]
    public void TheStockTrayOrdersDeliveriesPaidFromTheDaysEarnings()
    {
        OpenDay(0, 2);
        StartDay();
        Cook("120000000000000", "small");
        Run("tap trashCan", "tap OnShopButtonPress", "wait 0.2", "tap stock0", "tap stock1");
        // The tray total is 600 for stock 0 and stock 1 together. Backing out and pressing the
        // delivery buttons leaves the selection and total untouched.
        Assert.Equal("600", Text("totalOrderText"));
        Run("back", "tap OnNormalDeliveryPress", "tap OnExpressDeliveryPress", "back");
        Assert.Equal("600", Text("totalOrderText"));
        Run("tap OnNormalDeliveryPress");
        // With too little earned to pay 600, a normal delivery is refused with the wrong sound,
        // and the total and the item selection are cleared.
        Assert.Contains("sound: wrong_sound", Output);
        Assert.Equal("0", Text("totalOrderText"));
        Assert.False(Named("stock0").GetComponent<ShopItemController>().isSelected);

        // Sets the day's earnings directly so the next orders can be paid.
        Level.moneyEarned = 1000;
        Run("tap stock0", "tap OnNormalDeliveryPress");
        // Stock 0 by normal delivery costs 200 (1000 to 800), shows a loading bar, and only raises
        // the slot from 9 to 10 after the wait.
        Assert.Equal(800f, Level.moneyEarned);
        Assert.NotNull(Named("LoadingBar(Clone)"));
        Assert.Equal(9, Stock(0));
        Run("wait 6");
        Assert.Equal(10, Stock(0));

        Run("tap stock1", "tap OnExpressDeliveryPress");
        // Stock 1 by express costs 600 (800 to 200) and fills the slot at once. Expenses add up
        // both orders: 200 plus 600 makes 800.
        Assert.Equal(200f, Level.moneyEarned);
        Assert.Equal(800f, Level.expenses);
        Assert.Equal(10, Stock(1));
    }

    [Fact]
    public void ADayServedToEveryGuestEndsInTheSummary()
    {
        OpenDay(0, 2);
        StartDay();
        System.Collections.Generic.HashSet<NormalCustomer> served = new System.Collections.Generic.HashSet<NormalCustomer>();
        // Capped at 400 rounds of half a second each, so a day that never reaches the End state
        // fails at the asserts instead of looping forever.
        for (int i = 0; i < 400 && !(Level.CurrentState is LevelController.End); i++)
        {
            ClearDirtyBowls();
            foreach (NormalCustomer guest in Customers().Where(c => !c.hasReceivedMenu)) TapOn(guest.gameObject);
            NormalCustomer waiting = Customers().FirstOrDefault(c => c.hasOrdered && !served.Contains(c));
            GameObject[] racks = Named("rack").GetComponent<RackController>().ingredientRacks;
            // Any of the three racks holding fewer than 4 items is reordered by express before
            // serving.
            int[] low = Enumerable.Range(0, 3).Where(slot => racks[slot].GetComponent<IngredientSlots>().ingredientQuantity < 4).ToArray();
            if (low.Length > 0)
            {
                Run("tap OnShopButtonPress", "wait 0.2");
                foreach (int slot in low) Run("tap stock" + slot);
                Run("tap OnExpressDeliveryPress", "tap OnShopButtonPress", "wait 0.2");
            }
            if (waiting != null)
            {
                // Serves at most one waiting guest per round, and the set keeps a guest from being
                // served twice.
                Serve(waiting);
                served.Add(waiting);
            }
            Run("wait 0.5");
        }
        Assert.NotNull(Named("SummaryScreen(Clone)"));
        Assert.True(Level.moneyEarned > 3000);
        Assert.Equal(100f, Level.reputation);
    }

    [Fact]
    public void EachDropCountsOnceInTheBowlsOrderUntilTheSoupClosesIt()
    {
        OpenDay(0, 2);
        StartDay();
        Run("drag largeBowls table");
        Bowl bowl = BowlOnTable.GetComponent<Bowl>();
        AddIngredients("200000000000000");
        // The first ingredient was dropped twice but is counted once, and the stock in slot 0
        // drops as for a single unit.
        Assert.Equal("100000000000000", bowl.ramenOrder);
        Assert.Equal(9, Stock(0));
        AddIngredients("030002000000000");
        Assert.Equal("130002000000000", bowl.ramenOrder);
        Assert.Equal(5, bowl.bowlIngredients.Count(i => i.activeSelf));
        AddIngredients("000001000000000");
        // Dropping an ingredient that is already in the bowl leaves the order string unchanged.
        Assert.Equal("130002000000000", bowl.ramenOrder);
        Assert.Equal(8, Stock(2));
        AddIngredients("000000000000100");
        Assert.Equal("130002000000100", bowl.ramenOrder);
        AddIngredients("100000000000100");
        // After the drop at the last marked position, no further drop changes the order or takes
        // stock. The bowl shows "fail" because the closed order matches no recipe.
        Assert.Equal("130002000000100", bowl.ramenOrder);
        Assert.Equal(9, Stock(0));
        Assert.Equal("fail", bowl.ramenAnimation.GetComponent<tk2dSprite>().spriteName);
    }
}
