using UnityEngine;

public class Destroyer : MonoBehaviour
{
    /// <summary>
    /// A fish leaving this trigger is removed here; any other object leaving it is destroyed
    /// outright.
    /// </summary>
    private void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.CompareTag("Fish"))
        {
            Fish fish = collider.gameObject.GetComponent<Fish>();
            // A fish that already hit the player leaves quietly; otherwise the exit counts as a
            // swipe kill and feeds the swipe achievement and sound.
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
    /// Bonus flags are matched by exact object name, so a renamed or "(Clone)"-suffixed instance
    /// never sets them.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if(other.gameObject.name == "Moon Fish")
        {
            Achievement.FishBonus1 = true;
        }

        if (other.gameObject.name == "FishBonus2")
        {
            Achievement.FishBonus2 = true;
        }
        if (other.gameObject.name == "FishBonus3")
        {
            Achievement.FishBonus3 = true;
        }
    }
}
