/*
 * Checks the special guests by waiting for each type in a chosen chapter and day and playing its
 * service: WaitFor polls for a live guest of a type, Order and Feed take and fill his orders, and
 * FeedInTurn serves multi-bowl guests bowl by bowl. Assertions read neighbours' patience rates and
 * effect sprites, CustomerSeat flags, the spawner's free-seat list, reputation and earnings, and
 * the last test drives the EventsManager arrival and exit events directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SpecialCustomerTests : RestaurantTest
{
    static CustomerSpawner Spawner { get { return Named("CustomerSpawner").GetComponent<CustomerSpawner>(); } }

    /// <summary>
    /// Seat numbers are one-based while customerSeats is indexed from 0, so seat 1 is element 0.
    /// </summary>
    static CustomerSeat Seat(int number) { return Spawner.customerSeats[number - 1].GetComponent<CustomerSeat>(); }

    static List<CustomerController> Guests()
    {
        // Guests fading out are left out, so one who is leaving no longer counts as present.
        return Engine.Active().Select(go => go.GetComponent<CustomerController>()).Where(c => c != null && !c.isFadingOut).ToList();
    }

    T WaitFor<T>() where T : CustomerController
    {
        // Polls for up to 200 steps of 0.1 s (20 s); First throws if no guest of the type has come
        // by then.
        for (int i = 0; i < 200 && !Guests().OfType<T>().Any(); i++) Run("wait 0.1");
        return Guests().OfType<T>().First();
    }

    static GameObject Balloon { get { return Named("OrderThumb(Clone)"); } }

    static bool Shows(NormalCustomer guest, string effect)
    {
        return guest.effects.Any(e => e.activeSelf && e.GetComponent<tk2dSprite>().spriteName == effect);
    }

    void Order(CustomerController guest)
    {
        TapOn(guest.gameObject);
        Run("wait 5.5");
    }

    /// <summary>Cooks the guest's dish, if he ordered one, and drags it onto him, then brings his drink.</summary>
    void Feed(CustomerController guest)
    {
        // An orderIndex of 0 means a drink-only order and a drinkIndex of 0 means no drink, so
        // either part may be skipped.
        if (guest.orderIndex > 0)
        {
            Cook(guest.customerOrder, guest.orderBowlSize);
            DragOnto(BowlOnTable, guest.gameObject);
        }
        if (guest.drinkIndex == 0) return;
        Run("tap OnDrinkButtonPress", "wait 0.2", "tap drink" + guest.drinkIndex, "wait 1.3");
        DragOnto(Named("drink" + guest.drinkIndex), guest.gameObject);
        Run("tap OnDrinkButtonPress", "wait 0.2");
    }

    /// <summary>Serves each of a multi-bowl guest's orders once its balloon shows; none shows while he eats.</summary>
    void FeedInTurn(CustomerController guest, int bowls)
    {
        for (int bowl = 0; bowl < bowls; bowl++)
        {
            // Waits up to 10 s for the next order's balloon; right after each feeding none is
            // shown.
            for (int i = 0; i < 100 && Balloon == null; i++) Run("wait 0.1");
            Feed(guest);
            Assert.Null(Balloon);
        }
    }

    [Fact]
    public void TheMonkOrdersOnlyADrinkCalmsHisNeighboursRefusesABowlAndLeavesWhenServed()
    {
        OpenDay(1, 3);
        StartDay();
        Run("tap Newspaper(Clone)", "wait 4");
        Monk monk = WaitFor<Monk>();
        Order(monk);
        Assert.Equal(0, monk.orderIndex);
        Assert.False(Balloon.transform.FindChild("Food").gameObject.activeSelf);
        NormalCustomer neighbour = Guests().OfType<NormalCustomer>().First(c => System.Math.Abs(c.seatNumber - monk.seatNumber) == 1);
        // A monk halves an adjacent guest's patience loss rate and shows time_up on him.
        Assert.Equal(0.5f, neighbour.timeDeprecationRate);
        Assert.True(Shows(neighbour, "time_up"));

        // The recipe string holds one of ingredient 0 and no soup; offered to the monk, the bowl
        // is refused with a cross and costs half a chapter-1 bar, taking 50 down to 50 - bar/2.
        Cook("100000000000000", "small");
        DragOnto(BowlOnTable, monk.gameObject);
        Run("wait 0.3");
        Assert.NotNull(Named("Cross(Clone)"));
        Assert.Equal(50f - LevelData.Instance.singleBarLength[1] / 2, Level.reputation, 2);

        Feed(monk);
        Run("wait 1");
        // Drink-only service should earn the drink's revenue times 1.5, and the monk's seat is
        // freed at once because he left no bowl.
        Assert.Equal(RecipeController.Instance.drinkRevenueArray[monk.drinkIndex] * 1.5f, Level.moneyEarned);
        // A destroyed Unity object converts to false, which is how departures are asserted
        // throughout.
        Assert.False(monk);
        Assert.Contains(monk.seatNumber - 1, Spawner.emptySeatList);
        Assert.Equal(1f, neighbour.timeDeprecationRate);
        Assert.False(Shows(neighbour, "time_up"));
    }

    [Fact]
    public void TheYakuzaOrdersAsUsualWhileHisNeighboursLosePatienceTwiceAsFast()
    {
        OpenDay(2, 8);
        StartDay();
        Yakuza yakuza = WaitFor<Yakuza>();
        Run("wait 2");
        NormalCustomer neighbour = Guests().OfType<NormalCustomer>().First(c => System.Math.Abs(c.seatNumber - yakuza.seatNumber) == 1);
        // A yakuza doubles an adjacent guest's loss rate and shows time_down; both return to
        // normal once he leaves, but his seat frees only after his bowl is cleared.
        Assert.Equal(2f, neighbour.timeDeprecationRate);
        Assert.True(Shows(neighbour, "time_down"));
        Order(yakuza);
        Feed(yakuza);
        Assert.IsType<Yakuza.Eating>(yakuza.CurrentState);
        Run("wait 7");
        Assert.False(yakuza);
        Assert.Equal(1f, neighbour.timeDeprecationRate);
        Assert.False(Shows(neighbour, "time_down"));
        ClearDirtyBowls();
        Run("wait 0.1");
        Assert.Contains(yakuza.seatNumber - 1, Spawner.emptySeatList);
    }

    [Fact]
    public void TheSumoTakesTwoSeatsAndEatsTwoBowlsInTurnThenFreesBoth()
    {
        OpenDay(3, 10);
        // Overwrites this day's spawn entry; 39 is the levelIndex OpenDay sets for chapter 3, day
        // 10 (3 * 10 + 10 - 1).
        Spawner.customerList[39] = new[] { 11, 0, 0, 0, 0, 0 };
        StartDay();
        Sumo sumo = WaitFor<Sumo>();
        Assert.Equal(sumo.seatNumber + 1, sumo.secondSeat);
        Assert.Equal(new[] { 1, 1 }, new[] { Seat(sumo.seatNumber).customerInSeat, Seat(sumo.secondSeat).customerInSeat });
        Order(sumo);
        Assert.True(sumo.drinkIndex > 0);
        FeedInTurn(sumo, 2);
        Run("wait 7");
        Assert.False(sumo);
        // Both bowls are left on his first seat, and clearing them frees both seats.
        Assert.Equal(2, Seat(sumo.seatNumber).bowlInSeat);
        ClearDirtyBowls();
        Run("wait 0.1");
        Assert.Contains(sumo.seatNumber - 1, Spawner.emptySeatList);
        Assert.Contains(sumo.secondSeat - 1, Spawner.emptySeatList);
    }

    [Fact]
    public void WhenHisPatienceEndsTheSumoSmashesAndHisNeighboursLeaveAngryAlsoOnTheRightmostSeats()
    {
        OpenDay(3, 10);
        Spawner.customerList[39] = new[] { 11, 0, 0, 0, 0, 0 };
        // With this free-seat order the sumo is expected on seats 5 and 6, the rightmost pair, so
        // only seat 4 is flagged as near.
        Spawner.emptySeatList = new List<int> { 5, 3, 0, 1, 2, 4 };
        StartDay();
        Sumo sumo = WaitFor<Sumo>();
        Run("wait 4");
        Assert.Equal(new[] { 5, 6 }, new[] { sumo.seatNumber, sumo.secondSeat });
        Assert.Equal(new[] { 4 }, Enumerable.Range(1, 6).Where(n => Seat(n).sumoIsNear));
        CustomerController neighbour = Guests().First(c => c.seatNumber == 4);
        CustomerController away = Guests().First(c => c.seatNumber < 4);
        Level.reputation = 100;
        // His patience runs out within the 2-second wait; the sumo and his seat-4 neighbour leave,
        // a guest further left stays, and two chapter-3 bars are lost.
        sumo.currPatienceTime = 1;
        Run("wait 2");
        Assert.False(sumo);
        Assert.False(neighbour);
        Assert.True(away);
        Assert.Equal(100f - 2 * LevelData.Instance.singleBarLength[3], Level.reputation, 2);
    }

    [Fact]
    public void TheGhostComesAtClosingOrdersThreeBowlsInTurnAndTheDayEndsWhenHeHasLeft()
    {
        OpenDay(2, 2);
        StartDay();
        NormalCustomer first = WaitForCustomer();
        Level.gameTimeInSecond = 1;
        Ghost ghost = WaitFor<Ghost>();
        Assert.True(Level.isClosing);
        Order(ghost);
        FeedInTurn(ghost, 3);
        Run("wait 7");
        Assert.False(ghost);
        // Three bowls remain on his seat; the day ends only after the other guest is served and
        // the bowls are cleared.
        Assert.Equal(3, Seat(ghost.seatNumber).bowlInSeat);
        TakeOrder(first);
        Serve(first);
        Run("wait 7");
        ClearDirtyBowls();
        Run("wait 0.5");
        Assert.IsType<LevelController.End>(Level.CurrentState);
    }

    [Fact]
    public void TheIdolTakesThreeSeatsWithHerBodyguardsWhoFollowHerPatienceAndLeaveWithHer()
    {
        OpenDay(4, 4);
        StartDay();
        Idol idol = WaitFor<Idol>();
        Run("wait 3");
        Bodyguard[] guards = { idol.bodyguard1.GetComponent<Bodyguard>(), idol.bodyguard2.GetComponent<Bodyguard>() };
        Assert.Equal(new[] { idol.seatNumber + 1, idol.seatNumber - 1 }, guards.Select(g => g.seatNumber));
        // While she is present, male guests lose patience at 0.5 and all others at 1.
        Assert.All(Guests().OfType<NormalCustomer>(), c => Assert.Equal(c.customerGender == "M" ? 0.5f : 1f, c.timeDeprecationRate));

        Order(idol);
        Order(guards[0]);
        Assert.Equal(new[] { RecipeController.Instance.recipeArray[18], "coffee" }, new[] { guards[0].customerOrder, guards[0].drinkOrderName });
        idol.currPatienceTime = 40;
        Run("wait 1.2");
        Assert.Equal(idol.currPatienceTime, guards[1].currPatienceTime);
        // Handing ocha to a bodyguard refills the idol's patience to full, compared to 0 decimals.
        DragOnto(Named("ocha"), guards[0].gameObject);
        Run("wait 0.3");
        Assert.Equal(idol.patienceTime, idol.currPatienceTime, 0);

        Feed(guards[0]);
        Feed(idol);
        Run("wait 8");
        Assert.False(idol);
        Assert.All(guards, g => Assert.False(g));
        Assert.All(Guests().OfType<NormalCustomer>(), c => Assert.False(c.isNearIdol));
        ClearDirtyBowls();
        Run("wait 0.1");
        Assert.All(new[] { idol.seatNumber, guards[0].seatNumber, guards[1].seatNumber }, n => Assert.Contains("Freeing seat " + n, Output));
    }

    [Fact]
    public void TheTouristPaysHalfThePriceMoreOnTopOfTheTip()
    {
        OpenDay(1, 8);
        StartDay();
        NormalCustomer tourist = WaitForCustomer();
        Assert.Equal(15, tourist.customerCode);
        Order(tourist);
        Cook(tourist.customerOrder, tourist.orderBowlSize);
        DragOnto(BowlOnTable, tourist.gameObject);
        Run("wait 1");
        // The tourist's dish earns twice its revenue from ramenRevenueArray.
        Assert.Equal(2 * RecipeController.Instance.ramenRevenueArray[tourist.orderIndex], Level.moneyEarned);
    }

    [Fact]
    public void InTheLastChaptersChongTakesTheSumosPlaceAndTheHoboTheYakuzas()
    {
        OpenDay(5, 4);
        StartDay();
        // The Chong prefab passes as a Sumo and the Hobo prefab as a Yakuza, so WaitFor finds them
        // by those types.
        Assert.Equal("Chong(Clone)", WaitFor<Sumo>().name);
        OpenDay(6, 6);
        StartDay();
        Assert.Equal("Hobo(Clone)", WaitFor<Yakuza>().name);
    }

    [Fact]
    public void TheArrivalAndExitEventsFlagTheNeighbouringSeatsUntilTheLastOneLeaves()
    {
        OpenDay(3, 2);
        // Near lists one flag for each seat 1 to 6; Seats builds the expected list with the given
        // seats true.
        bool[] Near(System.Func<CustomerSeat, bool> flag) { return Enumerable.Range(1, 6).Select(n => flag(Seat(n))).ToArray(); }
        bool[] Seats(params int[] numbers) { return Enumerable.Range(1, 6).Select(numbers.Contains).ToArray(); }

        EventsManager.OnYakuzaEnter(3);
        EventsManager.OnYakuzaEnter(5);
        // Yakuzas at 3 and 5 flag 2, 4 and 6; seat 4, next to both, stays flagged until the second
        // one exits.
        Assert.Equal(Seats(2, 4, 6), Near(s => s.yakuzaIsNear));
        EventsManager.OnYakuzaExit(3);
        Assert.Equal(Seats(4, 6), Near(s => s.yakuzaIsNear));
        EventsManager.OnYakuzaExit(5);
        Assert.Equal(Seats(), Near(s => s.yakuzaIsNear));

        EventsManager.OnMonkEnter(1);
        Assert.Equal(Seats(2), Near(s => s.monkIsNear));
        EventsManager.OnMonkExit(1);
        Assert.Equal(Seats(), Near(s => s.monkIsNear));

        EventsManager.OnSumoEnter(3, 4);
        // A sumo on 3 and 4 flags the seats outside the pair, 2 and 5.
        Assert.Equal(Seats(2, 5), Near(s => s.sumoIsNear));
        EventsManager.OnSumoExit(3, 4);
        Assert.Equal(Seats(), Near(s => s.sumoIsNear));

        EventsManager.OnIdolEnter();
        EventsManager.OnIdolEnter();
        EventsManager.OnIdolExit();
        // The idol flag covers every seat and is counted: two entries need two exits to clear it.
        Assert.Equal(Seats(1, 2, 3, 4, 5, 6), Near(s => s.idolIsNear));
        EventsManager.OnIdolExit();
        Assert.Equal(Seats(), Near(s => s.idolIsNear));
    }
}
