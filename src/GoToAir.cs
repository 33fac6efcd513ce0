/*
 * Moves the object right at speed until it passes the x of maxX, which is found by the Air tag
 * when unassigned. It is then destroyed, or else stopped and marked as having reached the air.
 * Objects that are kept register with the TutorialManager, if one exists, at Start.
 */
using UnityEngine;

public class GoToAir : MonoBehaviour
{
    public float speed = 5;
    public bool destroyWhenReachingMax = true;
    public Transform maxX;

    bool reachedAir;
    public bool ReachedAir => reachedAir;

    private void Start()
    {
        if(!destroyWhenReachingMax) SingletonSemiGod<TutorialManager>.Instance?.AddDroppedPowerUp(this);

        if (!maxX){
            GameObject air = GameObject.FindGameObjectWithTag("Air");
            if(air) maxX = air.transform;
            
            if(!maxX) Debug.LogError(this.name + " - GoToAir [Awake]: There is no GameObject with the tag Air in the scene!");
        }
    }

    private void Update()
    {
        // Movement stops while the GameManager is paused.
        if (SingletonSemiGod<GameManager>.Instance.Paused)
            return;

        transform.position += Vector3.right * speed * Time.deltaTime;

        // Only the x coordinate is compared, so height does not matter.
        if(transform.position.x > maxX.position.x)
        {
            if (destroyWhenReachingMax)
                Destroy(gameObject);
            else
            {
                speed = 0;
                reachedAir = true; 
            }
        }
    }
}
