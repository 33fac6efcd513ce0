/*
 * Adds frame time to a counter and deactivates its GameObject once the counter reaches time,
 * resetting the count for the next activation.
 */
using UnityEngine;

public class DeactivateSelfAfter : MonoBehaviour
{
    public float time;

    float passedTime;

    void Update()
    {
        passedTime += Time.deltaTime;
        if(passedTime >= time)
        {
            passedTime = 0;
            gameObject.SetActive(false);
        }
    }
}
