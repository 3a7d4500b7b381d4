/*
 * Keeps a tk2d text mesh in the current Localization language and switches font, scale and offset
 * to suit each language. Start and each later OnEnable call OnLocalize, which acts only when the
 * language differs from the one last applied. The arrays fontSets, fontSizes and relativePositions
 * are indexed by the language's position in loc.languages; a missing entry leaves that property
 * unchanged.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dTextMesh))]
public class LanguageCustomizer : MonoBehaviour {

    #region Fields
    public string key;
    public tk2dFontData[] fontSets;
    public Vector3[] relativePositions;
    /// <summary>
    /// Applied as the mesh's local scale, not as a point size.
    /// </summary>
    public Vector3[] fontSizes;

    Vector3 originalPosition;
    string mLanguage;
    bool mStarted = false;
    #endregion

    #region Unity Methods
    void Awake()
    {
        // Captured once so that per-language offsets are added to this base rather than piling up
        // on each language change.
        originalPosition = transform.localPosition;
    }

    void OnEnable ()
    {
        // Before Start has run, OnEnable does nothing and leaves the first update to Start.
        if (mStarted && Localization.instance != null) OnLocalize(Localization.instance);
    }

    void OnDisable () { }

    void Start ()
    {
        mStarted = true;
        if (Localization.instance != null) OnLocalize( Localization.instance );
    }
    #endregion

    #region Methods

    int FindLanguageIndex(string languageName, Localization loc)
    {
        for(int i = 0, len = loc.languages.Length; i < len; ++i)
        {
            if(languageName == loc.languages[i].name)
                return i;
        }
        return -1;
    }

    public void RefreshWidget()
    {
        string text;
        tk2dTextMesh mesh = GetComponent<tk2dTextMesh>();
        text = string.IsNullOrEmpty(key) ? string.Empty : Localization.instance.Get(key);
        

        if(mesh != null){
            // Turns a literal backslash-n in the translated text into a real line break.
            mesh.text = text.Replace("\\n", "\n");
            mesh.Commit();
        }
    }
    
    void OnLocalize(Localization loc)
    {
        if(mLanguage != loc.currentLanguage)
        {
            tk2dTextMesh mesh = GetComponent<tk2dTextMesh>();
            // On the first localization with no key set, the mesh's current text becomes the key.
            if(string.IsNullOrEmpty(mLanguage) && string.IsNullOrEmpty(key) && mesh != null)
            {
                key = mesh.text;
            }
            
            string text;
            text = string.IsNullOrEmpty(key) ? string.Empty : loc.Get(key);

            mLanguage = loc.currentLanguage;
            if(mesh != null){
                mesh.text = text.Replace("\\n", "\n");
                // Returns -1 when the language is not in the list, which skips the font, scale and
                // position changes.
                int langIdx = FindLanguageIndex(mLanguage, loc);
                if(langIdx != -1)
                {
                    if(langIdx < fontSets.Length && fontSets[langIdx] != null)
                    {
                        mesh.font = fontSets[langIdx];
                    }

                    if(langIdx < fontSizes.Length)
                    {
                        mesh.transform.localScale = fontSizes[langIdx];
                    }

                    if(langIdx < relativePositions.Length)
                    {
                        mesh.transform.localPosition = originalPosition + relativePositions[langIdx];
                    }
                }
            }
            mesh.Commit();
        }
    }
    #endregion
}
