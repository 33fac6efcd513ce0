/*
 * Raises the life power-up sound flag when a Player-tagged object enters this trigger.
 */
using UnityEngine;

public class POwerUpVita : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("Player"))
        {
            AudioManager._pULife = true;
        }
    }
}
