/*
 * Localized TextMeshPro label that adds itself to a shared static list while it exists. It shows
 * the string at stringId in its data's current language. Calling UpdateAllTexts on any instance
 * relabels every registered text.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

[RequireComponent(typeof(TextMeshProUGUI))]
public class Lang_TMPro_UGUI : MonoBehaviour
{
    private TextMeshProUGUI tmpro;

    [SerializeField] private LangData langData;

    [SerializeField] private int stringId = -1;

    public static List<Lang_TMPro_UGUI> allTexts = new List<Lang_TMPro_UGUI>();

    private void Awake()
    {
        tmpro = GetComponent<TextMeshProUGUI>();

        if (!langData)
        {
            Debug.LogError("" + this.name + " - Lang_TMPro_UGUI [Awake]: Missing Lang Data, this text will remain always as default.");
        }

        allTexts.Add(this);

        // The default id -1 lies outside the strings, so an unset id shows null text.
        if (langData) ChangeText(langData.CurrentLanguage);
    }

    private void OnDestroy()
    {
        allTexts.Remove(this);
    }

    public void ChangeText(LangData.ShortCode shortCode)
    {
        if (!langData) return;

        tmpro.text = langData.GetStringTranslation(stringId, shortCode);
    }

    public void UpdateAllTexts()
    {
        for(int i = 0; i < allTexts.Count; i++)
        {
            // The language comes from this instance's data, so this instance needs langData set.
            allTexts[i].ChangeText(langData.CurrentLanguage);
        }
    }
}
