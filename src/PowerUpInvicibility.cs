/*
 * Raises the invincibility sound flag when a Player-tagged object enters this trigger.
 */
using UnityEngine;

public class PowerUpInvicibility : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("Player"))
        {
            AudioManager._pUInvicibility = true;
        }
    }
}
