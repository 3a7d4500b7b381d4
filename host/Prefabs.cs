// What Resources.Load returns, and the prefabs that the splash scene's Essentials keeps alive.
// Each is built outside the scene, as a prefab asset is.
using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Prefabs
{
    public static Object Build(string path)
    {
        switch (path)
        {
            case "UI/PopUpScreen":
                return Engine.BuildPrefab(PopUpScreen);
            case "MainMenu/Credits":
                return Engine.BuildPrefab(() => Scenes.Sprite("Credits", "credits"));
            default:
                return null;
        }
    }

    /// <summary>The persistent objects that Essentials clones once and keeps across loads.</summary>
    public static GameObject[] Persistent()
    {
        return new[]
        {
            Engine.BuildPrefab(() => Scenes.Obj("GameData").AddComponent<GameData>().gameObject),
            Engine.BuildPrefab(() => Scenes.Obj("LevelData").AddComponent<LevelData>().gameObject),
            Engine.BuildPrefab(() => Scenes.Obj("AdsManager").AddComponent<AdsManager>().gameObject),
            Engine.BuildPrefab(() => Scenes.Obj("SocialController").AddComponent<SocialController>().gameObject),
            Engine.BuildPrefab(LanguageFiles),
        };
    }

    static GameObject LanguageFiles()
    {
        Localization localization = Scenes.Obj("Localization").AddComponent<Localization>();
        localization.languages = new[] { DataFile("English.txt") };
        return localization.gameObject;
    }

    /// <summary>A text asset read from data/, as the editor imports it: named after the file.</summary>
    public static TextAsset DataFile(string file)
    {
        return new TextAsset { name = Path.GetFileNameWithoutExtension(file), bytes = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "data", file)) };
    }

    /// <summary>The message box: a text and three buttons, of which the code shows one, two or three.</summary>
    static GameObject PopUpScreen()
    {
        PopUpController popup = Scenes.Obj("PopUpScreen").AddComponent<PopUpController>();
        popup.popupText = Scenes.Text("popupText", "", popup.gameObject);
        popup.buttons = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            popup.buttons[i] = Scenes.Button("OnButton" + i + "Press", popup.gameObject, "OnButton" + i + "Press", popup.gameObject);
            Scenes.Text("label", "", popup.buttons[i]);
        }
        return popup.gameObject;
    }
}
