/*
 * Asset holding the translation table and the chosen language. Each LangString has a default text
 * and per-language translations. Lookups by id fall back to the default when no translation
 * matches. The current language is read lazily from PlayerPrefs and written back on every set,
 * using the int mapping of IntToShortCode and ShortCodeToInt.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LangData-", menuName = "Data/New Lang Translations")]
public class LangData : ScriptableObject
{
    public enum ShortCode { None = -1, EN, IT }

    [SerializeField] private ShortCode defaultLanguage;
    /// <summary>
    /// None marks the language as not yet loaded from preferences.
    /// </summary>
    private ShortCode currentLanguage = ShortCode.None;

    public ShortCode DefaultLanguage => defaultLanguage;
    public ShortCode CurrentLanguage
    {
        get
        {
            if(currentLanguage == ShortCode.None)
            {
                // With nothing stored, the default language's int is returned. A stored -1 casts
                // back to None, so the lookup repeats on every read.
                currentLanguage = (ShortCode) PlayerPrefs.GetInt(Keys.PREFS_LANG, ShortCodeToInt(defaultLanguage));
            }
            return currentLanguage;
        }
        set
        {
            currentLanguage = value;
            // Setting persists at once, so the choice is kept in PlayerPrefs between sessions.
            PlayerPrefs.SetInt(Keys.PREFS_LANG, ShortCodeToInt(value));
        }
    }
    public LangString[] Strings => strings;

    [SerializeField] private LangString[] strings;

    [System.Serializable]
    public struct LangTranslation
    {
        [SerializeField] private ShortCode shortCode;
        [SerializeField] private string translation;

        public ShortCode LShortCode => shortCode;
        public string Translation => translation;
    }

    [System.Serializable]
    public struct LangString
    {
        [Header("Default String")]
        [SerializeField] private string defaultString;
        [SerializeField] private LangTranslation[] translations;

        public string DefaultString => defaultString;
        public LangTranslation[] Translations => translations;
    }

    public LangString GetString(int id)
    {
        // An id outside the strings gives an empty entry.
        if(id < 0 || id >= strings.Length)
        {
            return new LangString();
        }

        return strings[id];
    }

    /// <summary>
    /// Returns the matching translation, else the default string; null for an id outside the strings.
    /// </summary>
    public string GetStringTranslation(int id, ShortCode shorCode)
    {
        if(id < 0 || id >= strings.Length)
        {
            return null;
        }

        // The first translation with a matching code wins; later duplicates of that code are
        // ignored.
        foreach(LangTranslation translation in strings[id].Translations)
        {
            if(translation.LShortCode == shorCode)
            {
                return translation.Translation;
            }
        }

        return strings[id].DefaultString;
    }

    public ShortCode IntToShortCode(int integer)
    {
        // Example: 1 gives IT and 5 gives None; ShortCodeToInt reverses this, with None giving -1.
        switch (integer)
        {
            case 0:
                return ShortCode.EN;
            case 1:
                return ShortCode.IT;
            default:
                return ShortCode.None;
        }
    }

    public int ShortCodeToInt(ShortCode sc)
    {
        switch (sc)
        {
            case ShortCode.EN:
                return 0;
            case ShortCode.IT:
                return 1;
            default:
                return -1;
        }
    }
}
