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

        // Example: 10 cards of width 200 with spacing 20 give 10*200 + 10*20 = 2200; padding is
        // read above but not added in.
        fullWidth = (cards * cardWidth) + (cards * spacing);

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
        // Maps the 0..1 scroll value to a card index; a value of exactly 1 would give cards, so it
        // is clamped to the last card below.
        int c = (int)(cards * smVal);
        if (c >= cards)
            c = cards - 1;

        RectTransform child = (RectTransform)horizontalLayoutGroup.transform.GetChild(c);

        // Centers the chosen card: with width 200, spacing 20, index 2 and fullWidth 2200, (400 +
        // 40 + 100) / 2200 ≈ 0.245.
        float newVal = (c * cardWidth + (c * spacing) + cardWidth / 2) / fullWidth;

        scrollbar.value = newVal;
        scrollRect.horizontalScrollbar.value = newVal;
    }
}
