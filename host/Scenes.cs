// One builder a scene: the objects that the scene's scripts look up, with the fields they read.
// Objects are named after the inspector field that holds them; a button no field holds is
// named after the message it sends.
using System;
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        Engine.scenes.Clear();
        nextCell = 0;
        Add("RCSplashScreen", SplashScreen);
        Add("RCMainMenu", () => { });
    }

    static void Add(string name, Action build) { Engine.scenes.Add(new System.Collections.Generic.KeyValuePair<string, Action>(name, build)); }

    static void SplashScreen()
    {
        MainCamera();
        Obj("Essentials").AddComponent<Essentials>().objectsToLoad = Prefabs.Persistent();
        Obj("MusicController").AddComponent<MusicController>();
        SplashScreenController splash = Obj("SplashScreenController").AddComponent<SplashScreenController>();
        splash.logo = Sprite("logo", "logo");
        Button("OnStartGame", splash.gameObject, "OnStartGame");
    }

    // ---- helpers shared with Prefabs ----

    static int nextCell;

    public static GameObject Obj(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    public static GameObject MainCamera()
    {
        GameObject go = Obj("Main Camera");
        go.tag = "MainCamera";
        go.AddComponent<Camera>();
        return go;
    }

    public static GameObject Sprite(string name, string sprite, GameObject parent = null)
    {
        GameObject go = Obj(name, parent);
        tk2dSprite s = go.AddComponent<tk2dSprite>();
        s.spriteId = s.GetSpriteIdByName(sprite);
        return go;
    }

    /// <summary>
    /// A tappable object with a collider, placed in a cell of its own so that no other collider
    /// covers its centre; z 100 in a scene, its parent's depth in a prefab.
    /// </summary>
    public static GameObject Tappable(string name, GameObject parent = null)
    {
        GameObject go = Obj(name, parent);
        int cell = nextCell++;
        float z = parent == null ? 100 : parent.transform.position.z;
        go.transform.position = new Vector3(-430 + cell % 10 * 95, 290 - cell / 10 * 60, z);
        go.AddComponent<BoxCollider>().size = new Vector3(30, 30, 1);
        return go;
    }

    public static GameObject Button(string name, GameObject target, string message, GameObject parent = null)
    {
        GameObject go = Tappable(name, parent);
        tk2dButton button = go.AddComponent<tk2dButton>();
        button.targetObject = target;
        button.messageName = message;
        return go;
    }
}
