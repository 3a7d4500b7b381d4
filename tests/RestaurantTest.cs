using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A day in the restaurant, opened from the menu, with the hands a player uses in it.</summary>
public abstract class RestaurantTest : GameTest
{
    /// <summary>Opens the day as the map's day button does, after the loading screen.</summary>
    protected void OpenDay(int chapter, int day, int money = 0, int diamond = 0)
    {
        SaveGame(money, diamond, chapter);
        OpenMenu();
        LevelData.Instance.chapter = chapter;
        LevelData.Instance.level = day;
        LevelData.Instance.levelIndex = chapter * 10 + day - 1;
        Application.LoadLevel("RCGame");
        Run("wait 0.1");
    }

    /// <summary>Go, then the ready and go cue.</summary>
    protected void StartDay()
    {
        Run("tap goButton", "wait 3");
    }

    protected static LevelController Level { get { return LevelController.Instance; } }

    protected static GameObject Named(string name) { return GameObject.Find(name); }

    protected void TapOn(GameObject go)
    {
        Host.Tap(go);
        Run();
    }

    protected void DragOnto(GameObject go, GameObject target)
    {
        Host.Drag(go, target);
        Run();
    }

    protected static List<NormalCustomer> Customers()
    {
        return Engine.Active().Select(go => go.GetComponent<NormalCustomer>()).Where(c => c != null && !c.isFadingOut).ToList();
    }

    /// <summary>Lets time pass until a guest is seated and returns the first one.</summary>
    protected NormalCustomer WaitForCustomer()
    {
        for (int i = 0; i < 100 && Customers().Count == 0; i++) Run("wait 0.1");
        return Customers()[0];
    }

    /// <summary>Gives the menu and waits until the balloon shows the order.</summary>
    protected void TakeOrder(NormalCustomer customer)
    {
        TapOn(customer.gameObject);
        Run("wait 5.5");
    }

    protected static GameObject BowlOnTable { get { return Named("table").GetComponent<ServingTable>().theBowl; } }

    /// <summary>Drags each ingredient of the recipe from its rack slot onto the bowl, the soup last.</summary>
    protected void AddIngredients(string recipe)
    {
        int[] row = RecipeController.Instance.ingredientList[LevelData.Instance.chapter];
        int[] soupSlots = { 7, 6, 8 };
        for (int ingredient = 0; ingredient < 12; ingredient++)
            for (int n = 0; n < recipe[ingredient] - '0'; n++)
                DragOnto(Named("slot" + System.Array.IndexOf(row, ingredient, 0, 6)), BowlOnTable);
        for (int soup = 12; soup < 15; soup++)
            if (recipe[soup] != '0') DragOnto(Named("slot" + soupSlots[soup - 12]), BowlOnTable);
    }

    /// <summary>A bowl of the size onto the table, then the recipe's ingredients.</summary>
    protected void Cook(string recipe, string size)
    {
        DragOnto(Named(size + "Bowls"), Named("table"));
        Assert.NotNull(BowlOnTable);
        AddIngredients(recipe);
    }

    /// <summary>Opens the drink tray, makes the drink at its slot, drags it onto the guest and closes the tray.</summary>
    protected void ServeDrink(NormalCustomer customer, int drink)
    {
        Run("tap OnDrinkButtonPress", "wait 0.2", "tap drink" + drink, "wait 1.3");
        DragOnto(Named("drink" + drink), customer.gameObject);
        Run("tap OnDrinkButtonPress", "wait 0.2");
    }

    /// <summary>Cooks what the guest ordered, drags it onto the guest, then brings the drink if one was ordered.</summary>
    protected void Serve(NormalCustomer customer)
    {
        Cook(customer.customerOrder, customer.orderBowlSize);
        DragOnto(BowlOnTable, customer.gameObject);
        if (customer.drinkIndex > 0) ServeDrink(customer, customer.drinkIndex);
    }

    /// <summary>Taps away every empty bowl a guest left.</summary>
    protected void ClearDirtyBowls()
    {
        foreach (Bowl dirty in Engine.Active().Select(go => go.GetComponent<Bowl>()).Where(b => b != null && b.isFinished).ToList())
            TapOn(dirty.gameObject);
    }
}
