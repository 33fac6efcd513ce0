/*
 * Turns the primary mouse button or touch into game actions. A press taps to damage fish, either
 * under the cursor or within an area. Holding drags a swipe that nudges fish every frame.
 * Releasing gives fish and the player a physics push. Each frame, Update projects the cursor onto
 * the action layers, then calls Touch, Swipe and SwipeEnd in that order. Shared flags allow one
 * swipe per press, none during the short after-touch window and none during cooldown. Every
 * swipesDelta seconds the swipe count picks the default or the stunned cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InputManager : MonoBehaviour
{
    [Header("Raycast Properties")]
    public float maxDistance = 20f;
    /// <summary>
    /// With the default mask of 0, no layer is selected, so every raycast misses until layers are
    /// chosen in the inspector.
    /// </summary>
    public LayerMask actionLayerMask = 0;

    [Header("Swipe Properties")]
    public float maxLength = 3.5f;
    public float swipeMovementForceMultiplier = 1f;
    public float swipeAreaRadius = 3.5f;

    private GameManager gm;
    /// <summary>
    /// Cleared by SwipeCooldown for the whole cooldown, and set back to true when it finishes.
    /// </summary>
    private bool canSwipe = true;
    private bool swipeStunned = true;
    private float currentLength;
    /// <summary>
    /// The difference from currentLength is how far the swipe grew this frame; it scales the
    /// per-frame drag.
    /// </summary>
    private float oldLength;

    [SerializeField]
    private float defaultSwipeCooldown;
    [SerializeField]
    private float stunnedSwipeCooldown = 1f;
    private float swipeCooldown;

    /// <summary>
    /// Ended swipes counted inside the current swipesDelta window; the defaults stun once 10 or
    /// more land within 5 seconds.
    /// </summary>
    private int swipes;
    private float swipesTimer;
    [SerializeField]
    private float swipesDelta = 5f;
    [SerializeField]
    private int swipesInDelta = 10;

    [Header("Swipe physic properties")]
    public float swipePhysicForce;
    public float swipePhysicFriction;

    private bool isSwiping;

    /// <summary>
    /// True for afterTouchDuration after a tap, so a tap cannot turn into a swipe straight away.
    /// </summary>
    private bool isInAfterTouch;
    [SerializeField]
    private float afterTouchDuration = 0.1f;
    private Coroutine afterTouchCoroutine;

    /// <summary>
    /// Set when a swipe ends and cleared on button release, so one press yields at most one swipe.
    /// </summary>
    private bool alreadySwiped;

    private Vector3 swipeStartPosition = Vector3.zero;
    private Vector3 mousePosition = Vector3.zero;

    public bool IsSwiping { get => isSwiping; }

    [Header("FX")]
    public GameObject cannotTouchEffect;
    public GameObject cannotTouchOverlay;
    public GameObject missTouchEffect;
    public GameObject hitTouchEffect;
    public GameObject swipeEffect;
    public GameObject swipeTrailPrefab;
    private GameObject swipeTrail;
    [SerializeField]
    private GameObject swipeStunVFX;

    public Transform air;
    private RaycastHit hit;

    [SerializeField]
    private GameObject ink;

    private void Awake()
    {
        gm = FindObjectOfType<GameManager>();
        if (!gm)
        {
            Debug.LogError(name + " - InputManager [Awake]: Game Manager not found in scene.");
        }
        if (ink == null) Debug.Log("missin ink: environmnt- overlay-canvasOverlay");
    }

    private void Start()
    {
        // A single trail instance is made here and reused, toggled on and off by SwipeStart and
        // SwipeEnd.
        swipeTrail = Instantiate(swipeTrailPrefab);
        swipeTrail.SetActive(false);
        swipeStunVFX.SetActive(false);
        swipeCooldown = defaultSwipeCooldown;

        swipes = 0;
        swipesTimer = 0f;
    }

    private void Update()
    {
        // While paused, the stun window, the cursor projection and all input stop advancing.
        if (gm.Paused) return;

        swipesTimer += Time.deltaTime;
        // Example: with swipesDelta 5 and swipesInDelta 10, ending 12 swipes in a window switches
        // to stunnedSwipeCooldown, and 9 swipes restores the default.
        if (swipesTimer >= swipesDelta)
        {
            swipesTimer = 0f;
            if (swipes >= swipesInDelta)
            {
                swipeStunned = true;
                swipeCooldown = stunnedSwipeCooldown;
                swipeStunVFX.SetActive(true);
                Handheld.Vibrate();
            }
            else
            {
                swipeStunned = false;
                swipeCooldown = defaultSwipeCooldown;
                swipeStunVFX.SetActive(false);
            }
            swipes = 0;
        }

        // If the ray misses, mousePosition keeps its last hit, so effects and swipes use the last
        // valid point.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, maxDistance, actionLayerMask))
        {
            mousePosition = hit.point;
            // Flattens the point to a fixed height, so swipe distances are measured in a
            // horizontal plane.
            mousePosition.y = 1.5f;
        }
        swipeTrail.transform.position = mousePosition;

        if (Input.GetMouseButtonDown(0)) {
            Touch();
        }
        if (Input.GetMouseButton(0)) {
            Swipe();
        }
        if (Input.GetMouseButtonUp(0)) {
            SwipeEnd();
            // Reset after SwipeEnd so that the next press may swipe again.
            alreadySwiped = false;
        }
    }

    private void Touch()
    {
        if (!gm.Player.canTouch)
        {
            // A blocked tap only shows feedback at the last projected point and hits nothing.
            cannotTouchOverlay.SetActive(true);
            Instantiate(cannotTouchEffect, mousePosition, cannotTouchEffect.transform.localRotation);
            return;
        }

        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, maxDistance, actionLayerMask))
        {
            if (!gm.Player.aoeTouch)
            {
                if (hit.collider.CompareTag("Fish"))
                {
                    hit.collider.gameObject.gameObject.GetComponent<Fish>().Hurt(Fish.HurtMode.Touch, gm.Player.damage);
                    Instantiate(hitTouchEffect, hit.point, hitTouchEffect.transform.localRotation);

                    // The after-touch window starts only when a fish was hit; a miss leaves
                    // swiping available.
                    SetAfterTouch();
                }
                else
                {
                    // Three miss effects with offsets, scales 1, 0.75 and 0.5, and speeds 1, 0.9
                    // and 0.8, each drifting toward air.
                    GameObject effect = Instantiate(missTouchEffect, hit.point, missTouchEffect.transform.localRotation);
                    effect.GetComponent<GoToAir>().maxX = air;

                    GameObject effect2 = Instantiate(missTouchEffect, hit.point, missTouchEffect.transform.localRotation);
                    effect2.transform.localScale *= 0.75f;
                    effect2.transform.position += new Vector3(-0.15f, 0, 0.3f);
                    effect2.GetComponent<GoToAir>().maxX = air;
                    effect2.GetComponent<GoToAir>().speed *= 0.9f;

                    GameObject effect3 = Instantiate(missTouchEffect, hit.point, missTouchEffect.transform.localRotation);
                    effect3.transform.position += new Vector3(-0.35f, 0, 0.15f);
                    effect3.transform.localScale *= 0.5f;
                    effect3.GetComponent<GoToAir>().maxX = air;
                    effect3.GetComponent<GoToAir>().speed *= 0.8f;
                }
            }
            else
            {
                // This overlap has no layer mask, so it can find fish on any layer. The
                // after-touch window starts even if nothing was hit.
                Collider[] colliders = Physics.OverlapSphere(hit.point, gm.Player.aoeRadius);
                for (int i = 0; i < colliders.Length; i++)
                {
                    if (colliders[i].gameObject.CompareTag("Fish"))
                    {
                        colliders[i].gameObject.gameObject.GetComponent<Fish>().Hurt(Fish.HurtMode.Touch, gm.Player.damage);
                    }
                }
                SetAfterTouch();
            }
        }
    }
    
    private void SetAfterTouch() {
        // A new tap restarts the window instead of stacking coroutines.
        if(afterTouchCoroutine != null) {
            StopCoroutine(afterTouchCoroutine);
        }
        afterTouchCoroutine = StartCoroutine(AfterTouch(afterTouchDuration));
    }

    /// <summary>
    /// The flag clears on the first frame whose accumulated time reaches duration.
    /// </summary>
    IEnumerator AfterTouch(float duration) {
        isInAfterTouch = true;
        float passedTime = 0f;
        bool finished = false;
        while (!finished)
        {
            passedTime += Time.deltaTime;
            if (passedTime >= duration)
            {
                finished = true;
                isInAfterTouch = false;
            }
            yield return null;
        }
    }

    private void SwipeStart()
    {
        swipeStartPosition = mousePosition;
        isSwiping = true;
        swipeTrail.SetActive(true);
    }

    private void Swipe()
    {
        if (!canSwipe || !gm.Player.canSwipe || alreadySwiped || isInAfterTouch) return;

        if (!isSwiping)
            SwipeStart();

        oldLength = currentLength;
        // Distance from the start point in a straight line, not path length, so moving back
        // shortens it.
        currentLength = Vector3.Distance(swipeStartPosition, mousePosition);

        if (currentLength >= maxLength)
        {
            SwipeEnd();
            return;
        }

        Collider[] colliders = Physics.OverlapSphere(mousePosition, swipeAreaRadius, actionLayerMask);

        foreach (Collider col in colliders)
        {
            if (col.gameObject.CompareTag("Fish"))
            {
                Fish fish = col.gameObject.GetComponent<Fish>();

                // m is not normalised, so the push grows with both the offset and this frame's
                // growth. Example: |m| = 2, dist = 0.1, multiplier 1, weakness 1 moves the fish
                // 0.2 along m. A shrinking swipe makes dist negative and pulls fish back.
                Vector3 m = mousePosition - swipeStartPosition;
                float dist = currentLength - oldLength;

                float weakness = GetSwipeWeakness(fish.swipeWeakness);

                fish.transform.position += m * dist * swipeMovementForceMultiplier * weakness;
            }
        }
    }

    private void SwipeEnd()
    {        
        // Releasing without a started swipe, or during after-touch, counts no swipe and starts no
        // cooldown.
        if (!isSwiping || isInAfterTouch)
            return;

        swipes++;

        isSwiping = false;
        alreadySwiped = true;
        swipeTrail.SetActive(false);
        // Clearing stops the next activation from drawing a streak from the old position.
        swipeTrail.GetComponent<TrailRenderer>().Clear();

        Collider[] colliders = Physics.OverlapSphere(mousePosition, swipeAreaRadius, actionLayerMask);

        foreach (Collider col in colliders)
        {
            if (col.gameObject.CompareTag("Player")) {

                Vector3 m = mousePosition - swipeStartPosition;
                float weakness = GetSwipeWeakness(gm.Player.swipeWeakness);

                // The player is pushed only when it is not returning and has no force still
                // acting; fish forces are always replaced.
                if (!gm.Player.ReturningToPosition && gm.Player.swipeForce.intensity <= 0) 
                    gm.Player.swipeForce = new Fish.PhysicForce(m, swipePhysicForce * weakness, swipePhysicFriction);
            }

            if (col.gameObject.CompareTag("Fish"))
            {
                Fish fish = col.gameObject.GetComponent<Fish>();

                Vector3 m = mousePosition - swipeStartPosition;
                float weakness = GetSwipeWeakness(fish.swipeWeakness);

                fish.swipeForce = new Fish.PhysicForce(m, swipePhysicForce * weakness, swipePhysicFriction);

                if (col.gameObject.CompareTag("Ink"))
                {
                    Debug.Log("jkshakdlasd");
                }
            }
        }

        // At the next Swipe, oldLength picks up this 0, so the first frame's growth is measured
        // from the new start.
        currentLength = 0f;
        // Uses the cooldown chosen by the latest stun check. No second cooldown can overlap,
        // because Swipe refuses to start while canSwipe is false.
        StartCoroutine(SwipeCooldown(swipeCooldown));
    }

    /// <summary>
    /// Maps a weakness level to a force multiplier from GameManager; Null gives 0, so no push, and
    /// an unlisted value gives 0.5.
    /// </summary>
    private float GetSwipeWeakness(Fish.SwipeWeakness weakness) {
        switch(weakness) {
            case Fish.SwipeWeakness.Null:
                return 0f;
            case Fish.SwipeWeakness.Low:
                return gm.swipeWeaknessLowMultiplier;
            case Fish.SwipeWeakness.Medium:
                return gm.swipeWeaknessMediumMultiplier;
            case Fish.SwipeWeakness.High:
                return gm.swipeWeaknessHighMultiplier;
        }
        return 0.5f;
    }

    IEnumerator SwipeCooldown(float duration)
    {
        canSwipe = false;
        float passedTime = 0f;
        while (passedTime < duration)
        {
            passedTime += Time.deltaTime;
            yield return null;
        }
        canSwipe = true;
    }

    private void OnDrawGizmos()
    {
        // Shows the swipe overlap sphere in the editor only while a swipe is active.
        if(IsSwiping) {
            Gizmos.color = Color.magenta;
            Gizmos.DrawWireSphere(mousePosition, swipeAreaRadius);
        }
    }
}
