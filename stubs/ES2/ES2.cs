// Stand-in for Easy Save 2: a real key-value save, one plain-text file a key in the folder that
// the GAME_SAVE_DIR environment variable names (./save when it is unset). Values are written as
// text a person can read and edit: arrays on one line split by commas, 2D arrays a row a line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;

public class ES2Exception : Exception
{
    public ES2Exception(string message) : base(message) { }
}

public static class ES2
{
    static string Folder
    {
        get { return Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? "save"; }
    }

    static string PathOf(string key) { return Path.Combine(Folder, key); }

    public static bool Exists(string key) { return File.Exists(PathOf(key)); }

    public static void Delete(string key) { File.Delete(PathOf(key)); }

    public static void Save<T>(T value, string key) { Write(key, Text(value)); }

    public static void Save<T>(T[] value, string key) { Write(key, string.Join(",", value.Select(v => Text(v)))); }

    public static void Save<T>(T[,] value, string key)
    {
        string[] rows = new string[value.GetLength(0)];
        for (int i = 0; i < rows.Length; i++)
            rows[i] = string.Join(",", Enumerable.Range(0, value.GetLength(1)).Select(j => Text(value[i, j])));
        Write(key, string.Join("\n", rows));
    }

    public static T Load<T>(string key) { return Parse<T>(Read(key), key); }

    public static T[] LoadArray<T>(string key)
    {
        string text = Read(key);
        return text.Length == 0 ? new T[0] : text.Split(',').Select(v => Parse<T>(v, key)).ToArray();
    }

    public static T[,] Load2DArray<T>(string key)
    {
        string[][] rows = Read(key).Split('\n').Select(r => r.Split(',')).ToArray();
        T[,] result = new T[rows.Length, rows.Length == 0 ? 0 : rows[0].Length];
        for (int i = 0; i < rows.Length; i++)
            for (int j = 0; j < rows[i].Length; j++) result[i, j] = Parse<T>(rows[i][j], key);
        return result;
    }

    static string Text(object value) { return Convert.ToString(value, CultureInfo.InvariantCulture); }

    static void Write(string key, string text)
    {
        Directory.CreateDirectory(Folder);
        File.WriteAllText(PathOf(key), text);
    }

    static string Read(string key)
    {
        if (!Exists(key)) throw new ES2Exception("No data exists for " + key);
        return File.ReadAllText(PathOf(key)).Trim();
    }

    static T Parse<T>(string text, string key)
    {
        try { return (T)Convert.ChangeType(text.Trim(), typeof(T), CultureInfo.InvariantCulture); }
        catch (FormatException) { throw new ES2Exception("Cannot read " + key + " as " + typeof(T).Name); }
    }
}
