// The first day's tutorial in RCGame: TutorialController with the chef, its hints and the kitchen
// pieces whose input it switches on one step at a time.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The chef and thirteen hints, hidden until the tutorial shows them: the first is the order's
    /// recipe, kept up while the bowl is made, then one a step, each step that asks for an action
    /// with a hand pointing at it. The arrays hold the existing kitchen objects in the order the
    /// steps index them: the small bowl stand is bowls[2], the noodle and beef slots are
    /// ingredients[0] and [1], the Shio soup is soups[1] and the sake drinks[2]. The drinks are
    /// the first day's three and the tea, so that the end of the tutorial, which turns every
    /// piece's input back on, leaves the locked drink slots locked.
    /// </summary>
    static void Tutorial(LevelController level)
    {
        TutorialController tutorial = Obj("TutorialController").AddComponent<TutorialController>();
        tutorial.chefImage = Sprite("chefImage", "tutorial_chef");
        tutorial.chefImage.SetActive(false);
        tutorial.tutorialInstructions = new GameObject[13];
        for (int i = 0; i < 13; i++)
        {
            GameObject hint = tutorial.tutorialInstructions[i] = Text("tutorialInstructions" + i, "");
            hint.AddComponent<LanguageCustomizer>().key = "tutorial" + i;
            if (i >= 1 && i <= 11) Sprite("hand", "hand_pointer", hint);
            hint.SetActive(false);
        }

        tutorial.bowls = new[] { "large", "medium", "small" }.Select(size => GameObject.Find(size + "Bowls")).ToArray();
        GameObject[] racks = level.rack.GetComponent<RackController>().ingredientRacks;
        tutorial.ingredients = racks.Take(6).ToArray();
        tutorial.soups = racks.Skip(6).ToArray();
        tutorial.drinks = new[] { "drink1", "drink2", "drink3", "ocha" }.Select(GameObject.Find).ToArray();
        tutorial.servingTable = level.table;
        tutorial.trashCan = GameObject.Find("trashCan");
        tutorial.trayShop = GameObject.Find("OnShopButtonPress");
        tutorial.trayDrink = GameObject.Find("OnDrinkButtonPress");
    }
}
