/*
 * Removes whatever leaves this trigger. A fish that hit the player dies as a safe exit. Any other
 * fish dies as a swipe, which adds to the swipe achievement count and requests the swipe-death
 * sound. Objects without the Fish tag are destroyed. Objects staying inside set bonus-fish flags
 * by the start of their names.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour
{
    private void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.CompareTag("Fish"))
        {
            // Every object tagged Fish must carry a Fish component.
            Fish fish = collider.gameObject.GetComponent<Fish>();
            if (fish.HittedPlayer)
                fish.Die(Fish.HurtMode.SafeExit);
            else
            {

                fish.Die(Fish.HurtMode.Swipe);
                AchievementManager.countSwipe++;
                AudioManager._dieSwipe = true;
            }
        }
        else
            Destroy(collider.gameObject);
    }

    /// <summary>
    /// Bonus flags are matched by the start of the object name, so spawned "(Clone)"-suffixed
    /// instances set them too.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if(other.gameObject.name.StartsWith("Moon Fish"))
        {
            Achievement.FishBonus1 = true;
        }

        if (other.gameObject.name.StartsWith("FishBonus2"))
        {
            Achievement.FishBonus2 = true;
        }
        if (other.gameObject.name.StartsWith("FishBonus3"))
        {
            Achievement.FishBonus3 = true;
        }
    }
}
