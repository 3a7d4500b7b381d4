// Stand-in for the audio toolkit's AudioController: prints each sound and track it is asked to
// play and keeps the category volumes and the playing track.
using System.Collections.Generic;
using UnityEngine;

public static class AudioController
{
    static readonly Dictionary<string, float> volumes = new Dictionary<string, float>();
    static string music;

    static AudioController()
    {
        Engine.onReset += () => { volumes.Clear(); music = null; };
    }

    public static void Play(string name) { Engine.Print("sound: " + name); }

    public static void PlayMusic(string name)
    {
        music = name;
        Engine.Print("music: " + name);
    }

    public static void StopMusic()
    {
        if (music != null) Engine.Print("music stopped: " + music);
        music = null;
    }

    public static bool IsPlaying(string name) { return music == name; }

    public static void SetCategoryVolume(string category, float volume) { volumes[category] = volume; }

    public static float GetCategoryVolume(string category) { return volumes.TryGetValue(category, out float v) ? v : 1f; }
}
