/*
 * A list entry that, when CallListShowContent runs, asks its FishdexLoader to display the content
 * at its index.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class FishdexContent : MonoBehaviour
{
    public FishdexLoader list;
    public Image image;
    public TextMeshProUGUI title;
    public TextMeshProUGUI description;

    public int index;

    public void CallListShowContent()
    {
        list.SetContentToView(index);
    }
}
