using UnityEngine;

/// <summary>
/// Contine le chiavi delle PlayerPrefs.
/// </summary>
public static class Keys
{
    /// <summary>
    /// PlayerPrefs key names; changing them loses saved values.
    /// </summary>
    public static readonly string PREFS_FIRST_PLAY = "FirstPlay";
    public static readonly string PREFS_LANG = "Lang";

}
