/*
 * Checks whether a collision is with the object tagged Player.
 */
using UnityEngine;

public class InfoBonus2 : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {

        }
    }
}
