/*
 * Raises the power-up pickup sound flag when a Player-tagged object enters this trigger.
 */
using UnityEngine;

public class RaccoltaPowerup : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            AudioManager._raccoltaPU = true;
        }
    }
}
