/*
 * A compendium card asset holding an unlock flag that Boss1 sets in Awake and CompendioCard reads;
 * Reset clears it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Card_", menuName = "Compendio/New Card")]
public class CardData : ScriptableObject
{
    private bool unlocked;

    public bool Unlocked { get { return unlocked; } }

    public void Unlock()
    {
        unlocked = true;
    }

    public void Reset()
    {
        unlocked = false;
    }
}
