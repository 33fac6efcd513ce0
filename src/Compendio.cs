using UnityEngine;
using UnityEngine.UI;

public class Compendio : MonoBehaviour
{
    [SerializeField] private HorizontalLayoutGroup horizontalLayoutGroup;

    [SerializeField] private Scrollbar scrollbar;

    [SerializeField] private RectTransform cardExample;

    [SerializeField] private bool lockScroll;

    private ScrollRect scrollRect;

    private float paddingLeft;
    private float paddingRight;
    private float spacing;

    private float cardWidth;

    private int cards;
    private float fullWidth;

    private void Awake()
    {
        scrollRect = GetComponent<ScrollRect>();

        if (!horizontalLayoutGroup)
        {
            Debug.LogError(name + " - Compendio [Awake]: Missing Horizontal Layout Group.");
        }

        if (!scrollbar)
        {
            Debug.LogError(name + " - Compendio [Awake]: Missing Scrollbar.");
        }

        if (!cardExample)
        {
            Debug.LogError(name + " - Compendio [Awake]: Missing Card Example.");
        }

        // These reads run even when the checks above logged a missing reference, so a missing
        // group or card example still throws here.
        paddingLeft = (float)horizontalLayoutGroup.padding.left;
        paddingRight = (float)horizontalLayoutGroup.padding.right;
        spacing = (float)horizontalLayoutGroup.spacing;

        cardWidth = cardExample.sizeDelta.x;

        cards = horizontalLayoutGroup.transform.childCount;

        // The content's width. Example: 10 cards of width 200 with spacing 20 and padding 20 on
        // each side give 20 + 10*200 + 9*20 + 20 = 2220.
        fullWidth = paddingLeft + (cards * cardWidth) + ((cards - 1) * spacing) + paddingRight;

        if (lockScroll)
        {
            // Every scrollbar change snaps to a card, and the snap itself sets the value again, so
            // the listener runs once more with the snapped value.
            scrollbar.onValueChanged.AddListener(_ =>
            {
                FixScrollPosition();
            });
        }
    }

    private void FixScrollPosition()
    {
        var smVal = scrollbar.value;
        // The 0..1 scroll value runs over the content's width beyond the viewport; the card whose
        // centre is nearest the viewport's centre is chosen, clamped to the last card below.
        float viewportWidth = scrollRect.viewport.rect.width;
        int c = Mathf.RoundToInt((smVal * (fullWidth - viewportWidth) + viewportWidth / 2 - paddingLeft - cardWidth / 2) / (cardWidth + spacing));
        if (c >= cards)
            c = cards - 1;

        RectTransform child = (RectTransform)horizontalLayoutGroup.transform.GetChild(c);

        // Centers the chosen card in the viewport: with padding 20, width 200, spacing 20, index 4,
        // a viewport of 1080 and fullWidth 2220, (20 + 800 + 80 + 100 - 540) / 1140 ≈ 0.404.
        float newVal = (paddingLeft + c * cardWidth + (c * spacing) + cardWidth / 2 - viewportWidth / 2) / (fullWidth - viewportWidth);

        scrollbar.value = newVal;
        scrollRect.horizontalScrollbar.value = newVal;
    }
}
