/*
 * An ink overlay that stamps a mask prefab under the pointer each frame while the left button is
 * held, parenting each mask to itself. It blocks player touch from Start until autoDeleteTime
 * seconds pass, then restores touch and destroys itself.
 */
using UnityEngine;

public class InkFish5 : MonoBehaviour
{
    [SerializeField]
    private GameObject maskPrefab;
    private float t;

    public float autoDeleteTime = 5;

    public static bool Ink = true;
    /// <summary>
    /// Static, so the held state is shared by all ink instances and outlives each of them.
    /// </summary>
    public static bool isPressed = false;
    
    private void Start()
    {
        SingletonSemiGod<GameManager>.Instance.Player.canTouch = false;
    }

    private void Update()
    {
        t += Time.deltaTime;
        Vector3 mousepos = Input.mousePosition;
        // The pointer is projected to a world point 3 units in front of the main camera.
        mousepos.z = 3f;
        mousepos = Camera.main.ScreenToWorldPoint(mousepos);
         

        if (isPressed)
        {
            AudioManager._inchiostro = true;
            GameObject mask = Instantiate(maskPrefab, mousepos, maskPrefab.transform.rotation);
            // As children, the masks are destroyed together with the ink object.
            mask.transform.parent = gameObject.transform;
        }
        // The ink goes after autoDeleteTime whether or not the button is held.
        if (t >= autoDeleteTime)
        {
            SingletonSemiGod<GameManager>.Instance.Player.canTouch = true;
            Destroy(this.gameObject);
        }

        if (Input.GetMouseButtonDown(0))
        {
            isPressed = true;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            isPressed = false;
        }
    }
}
