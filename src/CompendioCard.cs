/*
 * Shows a card's lock overlay only while its CardData is locked, checked once when the object
 * wakes.
 */
using UnityEngine;

public class CompendioCard : MonoBehaviour
{
    [SerializeField] private CardData card;

    [SerializeField] private GameObject lockOverlay;

    private void Awake()
    {
        if (card.Unlocked)
        {
            lockOverlay.SetActive(false);
        }
        else
        {
            lockOverlay.SetActive(true);
        }
    }
}
