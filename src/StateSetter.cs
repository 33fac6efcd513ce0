/*
 * A pickup that, outside the tutorial, destroys itself after four seconds. SetState applies its
 * StateData to the player as good or bad and then destroys the pickup.
 */
using UnityEngine;

public class StateSetter : MonoBehaviour
{
    public StateData stateData;
    public bool isGood = true;
    float expirationTime = 4, timer;

    private void Update()
    {
        if (SingletonSemiGod<TutorialManager>.Instance)
        {
            return;
        }

        timer += Time.deltaTime;
        if(timer >= expirationTime)
        {
            Destroy(gameObject);
        }
    }
    public void SetState()
    {
        FindObjectOfType<GameManager>().Player.SetState(stateData, isGood);
        Destroy(this.gameObject);
    }

}
