using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Holds the entries of the fish collection list and shows the chosen one in the view.
/// </summary>
public class FishdexLoader : MonoBehaviour
{
    public FishdexContent[] contents;

    [Header("View")]
    public Image viewImage;
    public TextMeshProUGUI viewTitle;
    public TextMeshProUGUI viewDescription;

    public void SetContentToView(int index)
    {
        if (index < 0 || index >= contents.Length)
        {
            Debug.LogError("" + this.name + " - FishdexLoader [SetContentToView]: Wrong index value passed. (Value passed: " + index + ")");
            return;
        }

        viewImage.sprite = contents[index].image.sprite;
        viewTitle.text = contents[index].title.text;
        viewDescription.text = contents[index].description.text;
    }
}
