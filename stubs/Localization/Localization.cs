// Stand-in for NGUI's Localization: the persistent object that holds the language files and
// answers keys from the current one, parsed with the game's own ByteReader.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
    static Localization mInstance;

    public TextAsset[] languages;
    Dictionary<string, string> mDictionary = new Dictionary<string, string>();
    string mLanguage;

    public static Localization instance
    {
        get
        {
            if (mInstance == null) mInstance = FindObjectOfType(typeof(Localization)) as Localization;
            return mInstance;
        }
    }

    /// <summary>The name of a language file; setting it reads that file.</summary>
    public string currentLanguage
    {
        get { return mLanguage; }
        set
        {
            foreach (TextAsset asset in languages)
            {
                if (asset.name != value) continue;
                mDictionary = new ByteReader(asset).ReadDictionary();
                mLanguage = value;
            }
        }
    }

    void Awake()
    {
        if (languages.Length > 0) currentLanguage = languages[0].name;
    }

    /// <summary>A key missing from the file comes back as the key itself.</summary>
    public string Get(string key)
    {
        string value;
        return mDictionary.TryGetValue(key, out value) ? value : key;
    }
}
