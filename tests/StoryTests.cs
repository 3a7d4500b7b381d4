/*
 * Plays the story scenes: the first cutscene's typed dialogue and taps, skipping, a chapter's
 * opening story from the map, the loading screen's hint and bar, and the ending's tap delay, then
 * tests the cutscene XML reader and the language file reader directly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class StoryTests : GameTest
{
    [Fact]
    public void TheFirstStoryTypesEachLineAndATapFinishesOrGoesOn()
    {
        OpenMenu();
        Run("tap OnNewGame", "wait 1", "tap girlChar", "wait 1", "tap goButton", "wait 0.1");
        Assert.Equal("RCCutscene", Application.loadedLevelName);
        string first = "My dream starts today: a ramen stall in Hakodate!";
        // Right after the scene loads the line is still being typed: the shown text is a proper
        // prefix of the full line.
        Assert.StartsWith(Text("dialogText"), first);
        Assert.NotEqual(first, Text("dialogText"));
        Assert.Equal(new[] { "bg_hakodate", "girl_happy", "youngboy_normal" }, new[] { SpriteOf("background"), SpriteOf("character1"), SpriteOf("character2") });
        Assert.Equal("Yumi", Text("name1"));
        Assert.Null(GameObject.Find("name2"));

        // The first tap completes the line being typed; the next one moves on.
        Run("tap background");
        Assert.Equal(first, Text("dialogText"));
        Run("tap background", "wait 2");
        Assert.Equal("Good luck, Yumi. I will come and eat every day.", Text("dialogText"));
        Assert.Equal("Taro", Text("name2"));
        // The speaker who is not talking is tinted grey.
        Assert.Equal(Color.grey, GameObject.Find("character1").GetComponent<tk2dSprite>().color);

        Run("tap background", "wait 2", "tap background", "wait 2");
        Assert.Null(GameObject.Find("character2"));
        Run("tap background", "wait 0.1");
        Assert.Equal("RCLoadingScreen", Application.loadedLevelName);
    }

    [Fact]
    public void SkipGoesToTheLoadingScreen()
    {
        OpenMenu();
        Run("tap OnNewGame", "wait 1", "tap goButton", "wait 0.1", "tap OnSkip", "wait 0.1");
        Assert.Equal("RCLoadingScreen", Application.loadedLevelName);
    }

    [Fact]
    public void TheFirstDayOfAChapterOpensItsStory()
    {
        SaveGame(0, 0, 2);
        bool[] levels = new bool[70];
        // Index 20 is chapter 2, day 1 by OpenDay's formula 2 * 10 + 1 - 1.
        levels[20] = true;
        ES2.Save(levels, "unlockedLevels0");
        ES2.Save("boy", "charGender0");
        OpenMap();
        Run("tap fukuoka", "wait 0.5", "tap Day1", "wait 0.1", "tap background");
        Assert.Equal("RCCutscene", Application.loadedLevelName);
        Assert.Equal("bg_fukuoka", SpriteOf("background"));
        Assert.Equal("Fukuoka eats late. Can you keep up, Kenji?", Text("dialogText"));
        Assert.Equal("boy_normal", SpriteOf("character1"));
    }

    [Fact]
    public void TheLoadingScreenShowsAHintAndFollowsTheLoadIntoTheRestaurant()
    {
        OpenMenu();
        Run("tap OnCompetitionTutorial", "wait 0.1");
        string hint = Text("HintText");
        Assert.Contains(Enumerable.Range(1, 20), i => Localization.instance.Get("hint" + i) == hint);
        Run("wait 0.5");
        float half = GameObject.Find("LoadingBar").transform.localScale.x;
        // Halfway through about a second of loading, the bar is expected near half its width.
        Assert.InRange(half, 0.3f, 0.7f);
        Run("wait 0.6");
        Assert.Equal("RCGame", Application.loadedLevelName);
    }

    [Fact]
    public void TheEndingShowsTheHeroAndLetsATapThroughOnlyAfterFiveSeconds()
    {
        SaveGame();
        ES2.Save("girl", "charGender0");
        OpenMenu();
        Run("wait 6");
        Application.LoadLevel("RCEnding");
        // A tap 4 s in is ignored and the text is still hidden; after 5.5 s it shows and a tap
        // goes to the world map.
        Run("wait 0.1", "tap OnImageTap", "wait 4");
        Assert.Equal("RCEnding", Application.loadedLevelName);
        Assert.Equal("ending-main-2", SpriteOf("mainChar"));
        Assert.Null(GameObject.Find("endingText"));

        Run("wait 1.5");
        Assert.Equal("Your ramen shops span the world. Thank you for playing!", Text("endingText"));
        Run("tap OnImageTap", "wait 0.1");
        Assert.Equal("RCWorldMap", Application.loadedLevelName);
    }

    static List<List<Dictionary<string, string>>> Parse(string xml)
    {
        // On an inactive object Unity runs neither Awake nor Start, so only the explicit GetDialog
        // call reads the asset.
        GameObject go = new GameObject("LoadXmlData");
        go.SetActive(false);
        LoadXmlData data = go.AddComponent<LoadXmlData>();
        data.GameAsset = new TextAsset { bytes = Encoding.UTF8.GetBytes(xml) };
        data.GetDialog();
        return data.dialogData;
    }

    [Fact]
    public void TheStoryFileIsReadSceneByScene()
    {
        List<List<Dictionary<string, string>>> data = Parse(
            "<s><scene><d><bg>a</bg><text>t1</text><other>x</other></d><d><bg>b</bg></d></scene>" +
            "<scene>\n  <d><bg>c</bg><pos>left</pos></d>\n</scene></s>");
        // Each scene becomes a list of its d entries; unknown tags are dropped and whitespace
        // between elements is ignored.
        Assert.Equal(2, data.Count);
        Assert.Equal(new[] { "a", "b" }, data[0].Select(d => d["bg"]));
        Assert.Equal(new Dictionary<string, string> { { "bg", "a" }, { "text", "t1" } }, data[0][0]);
        Assert.Equal("left", Assert.Single(data[1])["pos"]);

        // A d without bg, or a comment node inside a scene, throws KeyNotFoundException.
        Assert.Throws<KeyNotFoundException>(() => Parse("<s><scene><d><text>t</text></d></scene></s>"));
        Assert.Throws<KeyNotFoundException>(() => Parse("<s><scene><d><bg>a</bg></d><!-- note --></scene></s>"));
        Assert.Equal(7, Parse(Encoding.UTF8.GetString(Prefabs.DataFile("Cutscene.xml").bytes)).Count);
    }

    [Fact]
    public void TheLanguageFileReaderSplitsLinesAndKeys()
    {
        // Leading blank lines are skipped and each line is trimmed.
        ByteReader lines = new ByteReader(Encoding.UTF8.GetBytes("\r\n\tfirst\r\nsecond"));
        Assert.Equal("first", lines.ReadLine());
        Assert.Equal("second", lines.ReadLine());
        Assert.False(lines.canRead);

        Dictionary<string, string> dict = new ByteReader(Encoding.UTF8.GetBytes(
            " a = one = 1 \nno separator\n= empty key\nb=\nc = old\nc = new")).ReadDictionary();
        // Each line splits at its first '=' with both sides trimmed; lines without '=', with an
        // empty key or with an empty value are dropped, and a repeated key keeps its last value.
        Assert.Equal(new Dictionary<string, string> { { "a", "one = 1" }, { "c", "new" } }, dict);
    }
}
