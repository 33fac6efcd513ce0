/*
 * A Player-tagged collider entering this trigger increments the static power-up counter.
 */
using UnityEngine;

public class AchiPowerUp : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            AchievementManager.countPowerUp++;
        }
    }
}
