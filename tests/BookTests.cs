/*
 * Drives the menu's photo book and recipe book and checks what each entry shows as chapters open.
 * Each test saves the unlocked-chapter flags with OpenChapters before opening the menu. An entry
 * whose chapter is still locked shows the thumbnail sprite and the text Locked. A locked guest
 * with a download button unlocks for good once that button is tapped, and the download is reported
 * to analytics.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BookTests : GameTest
{
    static void OpenChapters(int last)
    {
        // Seven flags, one per chapter, true up to and including last; OpenChapters(2) saves true,
        // true, true, false, false, false, false.
        ES2.Save(Enumerable.Range(0, 7).Select(i => i <= last).ToArray(), "unlockedChapters0");
    }

    /// <summary>The photo book's own part; the menu has a nameText of its own.</summary>
    static GameObject Page(string name) { return GameObject.Find("PhotoBook(Clone)").transform.FindChild(name).gameObject; }

    /// <summary>
    /// Reads the text under the photo book's own part, so a same-named part elsewhere in the menu
    /// is not picked up.
    /// </summary>
    static string PageText(string name) { return Page(name).GetComponent<tk2dTextMesh>().text; }

    [Fact]
    public void ThePhotoBookOpensOnPeopleAndEachTabAnswersOnlyForItsOwn()
    {
        OpenMenu();
        Run("tap OnPhotoBook", "wait 1", "tap sis", "tap shop_1");
        // The book opens on the people tab, and its name still reads Kenji after taps on sis, a
        // guest no open chapter unlocks, and on shop_1 from the shops tab.
        Assert.Equal("Kenji", PageText("nameText"));

        Run("tap MCboy");
        Assert.Equal("Kenji", PageText("nameText"));
        Assert.Equal("The young cook who dreams of ramen shops all over Japan.", PageText("descriptionText"));
        Assert.Equal("MCboy", SpriteOf("peopleImage"));

        // Each tab answers only for its own entries: on the shops tab MCboy is ignored and shop_1
        // names the stall, and on the special tab shop_1 is ignored while monk is shown.
        Run("tap shopsTab", "tap MCboy", "tap shop_1");
        Assert.Equal("Street Stall", PageText("nameText"));
        Run("tap specialTab", "tap shop_1", "tap monk");
        Assert.Equal("Monk", PageText("nameText"));
        Assert.Equal("monk", SpriteOf("specialImage"));
    }

    [Fact]
    public void ALockedEntryShowsTheThumbnailUntilItsChapterOpens()
    {
        OpenMenu();
        Run("tap OnPhotoBook", "wait 1", "tap specialTab", "tap yakuza");
        Assert.Equal("thumbnail", SpriteOf("yakuza"));
        Assert.Equal("thumbnail", SpriteOf("specialImage"));
        Assert.Equal("Locked", PageText("descriptionText"));
        // A locked entry hides its name, and yakuza has no download button even while locked.
        Assert.False(Page("nameText").activeSelf);
        Assert.Null(GameObject.Find("downloadButton"));

        // Opening chapters 0 to 2 reaches chapter 2, which yakuza needs, so the same taps now show
        // him.
        OpenChapters(2);
        OpenMenu();
        Run("tap OnPhotoBook", "wait 1", "tap specialTab", "tap yakuza");
        Assert.Equal("yakuza", SpriteOf("specialImage"));
        Assert.Equal("Yakuza", PageText("nameText"));
        Assert.Equal("Makes everyone near him nervous.", PageText("descriptionText"));
    }

    [Fact]
    public void DownloadingALockedGuestUnlocksHimForGood()
    {
        List<string> reported = new List<string>();
        // The handler records each link reported for analytics, and the finally block removes it
        // so later tests are not counted.
        EventsManager.AnalyticsCheckDownloadLinkHandler report = link => reported.Add(link);
        EventsManager.onAnalyticsCheckDownloadLinkE += report;
        try
        {
            OpenMenu();
            Run("tap OnPhotoBook", "wait 1", "tap specialTab", "tap john");
            Assert.Equal("Download John's game to meet him here.", PageText("descriptionText"));
            Run("tap downloadButton");
            Assert.Contains("open url: https://play.google.com/store/apps/details?id=", Output);
            // One tap reports one link and saves johnHasUnlocked0 at once.
            Assert.Single(reported);
            Assert.True(ES2.Load<bool>("johnHasUnlocked0"));

            // Reopening the book shows john's own picture, while mario, never downloaded, keeps
            // the thumbnail.
            Run("back", "wait 1", "tap OnPhotoBook", "wait 1");
            Assert.Equal("john", SpriteOf("john"));
            Assert.Equal("thumbnail", SpriteOf("mario"));
        }
        finally { EventsManager.onAnalyticsCheckDownloadLinkE -= report; }
    }

    [Fact]
    public void TheRecipeBookShowsKnownDishesAndHidesTheRest()
    {
        // With chapters 0 and 1 open, seven dishes are known, so OnClick5 is open and OnClick20 is
        // locked.
        OpenChapters(1);
        OpenMenu();
        Run("tap OnRecipeBook", "wait 1");
        GameObject book = GameObject.Find("RecipeBook(Clone)");
        Assert.Equal("ramen_dokkan_beef_medium", book.transform.FindChild("OnClick5").FindChild("thumbnail").GetComponent<tk2dSprite>().spriteName);

        Run("tap OnClick5");
        Assert.Equal("Dokkan Beef", Text("textName"));
        Assert.Equal("Noodle, Beef, Veggie in Shoyu soup.", Text("textDescription"));
        Assert.Equal("dokkan_beef", SpriteOf("ramen"));

        Run("tap OnClick20");
        // A locked dish hides its name and draws its bowl black.
        Assert.Null(GameObject.Find("textName"));
        Assert.Equal("Locked", Text("textDescription"));
        Assert.Equal(Color.black, GameObject.Find("bowl").GetComponent<tk2dSprite>().color);
    }

    [Fact]
    public void BackRemovesTheBooks()
    {
        OpenMenu();
        Run("tap OnRecipeBook", "wait 1", "back", "wait 1");
        Assert.Null(GameObject.Find("RecipeBook(Clone)"));
        Run("tap OnPhotoBook", "wait 1", "tap backButton", "wait 1");
        Assert.Null(GameObject.Find("PhotoBook(Clone)"));
        // After the photo book's own back button, the menu panel is back at height 0.
        Assert.Equal(0f, GameObject.Find("menuPanel").transform.position.y);
    }

    [Fact]
    public void EachOpenChapterUnlocksItsGuestsAndItsDishes()
    {
        // The last chapter each guest needs; sis needs 7, which the loop never reaches, so she
        // stays a thumbnail throughout.
        Dictionary<string, int> needs = new Dictionary<string, int>
        {
            { "MCboy", 0 }, { "monk", 0 }, { "tourist", 1 }, { "yakuza", 2 }, { "ghost", 2 }, { "sumo", 3 }, { "idol", 4 },
            { "bodyguard", 4 }, { "SGboy", 5 }, { "SGgirl", 5 }, { "chong", 5 }, { "hobo", 6 }, { "sis", 7 },
        };
        // dishesOpen[last] is how many dishes, counted from the first, are open when chapters 0 to
        // last are; with last 2, OnClick0 to OnClick12 are white and the rest black.
        int[] dishesOpen = { 4, 7, 13, 18, 24, 27, 30 };
        for (int last = 0; last < 7; last++)
        {
            OpenChapters(last);
            OpenMenu();
            Run("tap OnPhotoBook", "wait 1");
            foreach (KeyValuePair<string, int> guest in needs)
                Assert.Equal(guest.Value <= last ? guest.Key : "thumbnail", SpriteOf(guest.Key));

            Run("back", "wait 1", "tap OnRecipeBook", "wait 1");
            Transform book = GameObject.Find("RecipeBook(Clone)").transform;
            for (int i = 0; i < RecipeController.NUMOFRECIPES; i++)
                Assert.Equal(i < dishesOpen[last] ? Color.white : Color.black, book.FindChild("OnClick" + i).FindChild("thumbnail").GetComponent<tk2dSprite>().color);
        }
    }
}
