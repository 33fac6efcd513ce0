/*
 * Switches the active language from a UI index and refreshes every registered text; for an index
 * the data does not map, it logs an error and changes nothing.
 */
using UnityEngine;

public class LangChanger : MonoBehaviour
{
    [SerializeField] private LangData data;
    [SerializeField] private Lang_TMPro_UGUI justForUpdates;

    private void Awake()
    {
        if (!data)
        {
            Debug.LogError("" + this.name + " - LangChanger [Awake]: Missing Lang Data.");
        }
    }

    public void ChangeLanguage(int index)
    {
        if(data.IntToShortCode(index) != LangData.ShortCode.None)
        {
            data.CurrentLanguage = data.IntToShortCode(index);
            // Any text component works here, because the refresh walks the shared static list.
            justForUpdates.UpdateAllTexts();
        }
        else
        {
            Debug.LogError("" + this.name + " - LangChanger [ChangeLanguage]: Wrong index value passed. Language will not be changed. (Value passed: " + index + ")");
        }
    }
}
