/*
 * Runs the tutorial as a chain of phases inside one coroutine, which checks the current phase once
 * per frame and moves on when that phase's goal is met. ChangePhase resets the per-phase counters,
 * calls Heal(100, true) on the player, destroys every fish tracked in spawnedFishes and fires the
 * new phase's enter event. SpawnFish adds fishes to that list. Other objects report progress
 * through FishKilled, FishDied, AddDroppedPowerUp and PickedPowerUp, and UnityEvents let the scene
 * react at each step. Both verification phases switch to a ForDumb variant after too many hits,
 * and those variants restart themselves when the player dies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class TutorialManager : SingletonSemiGod<TutorialManager>
{
    /// <summary>
    /// Phases run in declaration order, except that the ForDumb variants are entered only when
    /// their verification phase fails and are skipped otherwise.
    /// </summary>
    public enum TutorialPhase
    {
        TouchExample,
        TouchVerification,
        TouchVerificationForDumb,
        SwipeExample,
        SwipeVerification,
        SwipeVerificationForDumb,
        RandomBallFish,
        PowerUpExample,
        TutorialEnd,
    }

    [Header("Fishes Prefabs")]
    [SerializeField] GameObject firstFishPrefab;
    [SerializeField] GameObject secondFishPrefab;
    [SerializeField] GameObject napoleonFishPrefab;

    [Header("Spawn Positions")]
    [SerializeField] Transform spawnLeft;
    [SerializeField] Transform spawnCenter;
    [SerializeField] Transform spawnRight;
    [SerializeField] Transform spawnAllap;
    [SerializeField] Transform spawnNapoleon;

    [Header("Screen References")]
    [SerializeField] Transform screenCenter;

    [Header("Touch Verification Parameters")]
    [SerializeField] int tv_FishToKill = 5;
    [SerializeField] float tv_SpawnDelta = 1;
    /// <summary>
    /// This is how many hits of firstFishPrefab's damage the player may take before
    /// TouchVerification switches to TouchVerificationForDumb.
    /// </summary>
    [SerializeField] int tv_HurtPossibilities = 3;
    [SerializeField] float tv_TimeToWaitBeforePhaseChange = 2;

    [Header("Touch Verification For Dumb Parameters")]
    [SerializeField] int tvfd_FishToKill = 5;
    [SerializeField] float tvfd_SpawnDelta = 1;
    [SerializeField] float tvfd_TimeToWaitBeforePhaseChange = 2;

    [Header("Swipe Example Parameters")]
    [SerializeField] int se_FishToSpawn = 4;
    [SerializeField] float se_SpawnDelta = 1;
    [SerializeField] float se_timeToWaitWhenAllFishSpawned = 3;
    [SerializeField] float se_TimeToWaitBeforePhaseChange = 2;

    [Header("Swipe Verification Parameters")]
    [SerializeField] int sw_FishToKill = 5;
    [SerializeField] float sw_SpawnDelta = 1;
    [SerializeField] int sw_HurtPossibilities = 3;
    [SerializeField] float sw_TimeToWaitBeforePhaseChange = 2;

    [Header("Swipe Verification For Dumb Parameters")]
    [SerializeField] int swfd_FishToKill = 5;
    [SerializeField] float swfd_SpawnDelta = 1;
    [SerializeField] float swfd_TimeToWaitBeforePhaseChange = 2;

    [Header("Random Ball Fish")]
    [SerializeField] float rbf_TimeToWaitBeforePhaseChange = 2;

    [Header("Power Up Example")]
    [SerializeField] float pue_TimeToWaitBeforePhaseChange = 2;

    /// <summary>
    /// Holds the fishes made by SpawnFish that are still alive. FishKilled and FishDied remove
    /// entries, and ChangePhase destroys the rest. Phases treat an empty list as meaning every fish
    /// is gone.
    /// </summary>
    List<Transform> spawnedFishes = new List<Transform>();

    [Header("Current Phase - JUST READ, DO NOT TOUCH")]
    [SerializeField] TutorialPhase currentPhase;

    [Header("Spawned Fishes")]
    Transform exampleFish;
    /// <summary>
    /// Seconds that SpawnFishes has gathered toward the next spawn; reset on each spawn and on each
    /// phase change.
    /// </summary>
    float passedTime;

    /// <summary>
    /// Counts only FishKilled calls since the last ChangePhase.
    /// </summary>
    int killedFishes = 0;

    /// <summary>
    /// Makes RandomBallFish and PowerUpExample spawn their single fish only once. ChangePhase
    /// clears it, so each of those phases gets its own fish.
    /// </summary>
    bool spawnedFish = false;
    /// <summary>
    /// Set by PickedPowerUp and not cleared in this class, so it ends PowerUpExample on the first
    /// frame that phase checks it.
    /// </summary>
    bool pickedPowerUp = false;
    GoToAir droppedPowerup;

    [Header("UnityEvents")]
    [SerializeField] UnityEvent startOperations;

    [Header("Touch Example")]
    [SerializeField] UnityEvent enterTouchExample;
    [SerializeField] UnityEvent firstFishReachedCenter;
    [SerializeField] UnityEvent exitTouchExample;

    [Header("Touch Verification")]
    [SerializeField] UnityEvent enterTouchVerification;
    [SerializeField] UnityEvent thatIdiotGotHurt;
    [SerializeField] UnityEvent exitTouchVerification;

    [Header("Touch Verification For Dumb")]
    [SerializeField] UnityEvent enterTouchVerificationForDumb;
    [SerializeField] UnityEvent thatIdiotDied;
    [SerializeField] UnityEvent exitTouchVerificationForDumb;

    [Header("Swipe Example")]
    [SerializeField] UnityEvent enterSwipeExample;
    [SerializeField] UnityEvent allFishesSpawned;
    [SerializeField] UnityEvent exitSwipeExample;

    [Header("Swipe Verification")]
    [SerializeField] UnityEvent enterSwipeVerification;
    [SerializeField] UnityEvent exitSwipeVerification;

    [Header("Swipe Verification For Dumb")]
    [SerializeField] UnityEvent enterSwipeVerificationForDumb;
    [SerializeField] UnityEvent exitSwipeVerificationForDumb;


    [Header("Random Ball Fish")]
    [SerializeField] UnityEvent enterRandomBallFish;
    [SerializeField] UnityEvent exitRandomBallFish;

    [Header("Power-Up Example")]
    [SerializeField] UnityEvent enterPowerUpExample;
    [SerializeField] UnityEvent powerupReachedAir;
    [SerializeField] UnityEvent exitPowerUpExample;

    [Header("Tutorial End")]
    [SerializeField] UnityEvent enterTutorialEnd;


    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(TutorialRoutine());
    }

    /// <summary>
    /// Each pass of the loop covers one frame. A WaitForSeconds yield pauses the whole loop, so
    /// nothing spawns or is checked during a phase-change wait.
    /// </summary>
    IEnumerator TutorialRoutine()
    {
        startOperations.Invoke();
        ChangePhase(TutorialPhase.TouchExample);

        // This is local to the routine and never reset, so once SwipeExample reaches its count it
        // stops spawning for the rest of the routine.
        bool spawnedAll = false;
        while (true)
        {
            switch (currentPhase)
            {
                case TutorialPhase.TouchExample:

                    // Unity's null check turns true once the example fish has been destroyed.
                    if (!exampleFish)
                    {
                        exitTouchExample.Invoke();
                        ChangePhase(TutorialPhase.TouchVerification);
                    }
                    else if (exampleFish.position.x >= screenCenter.position.x && exampleFish.GetComponent<Fish>().movementSpeed > 0)
                    {
                        // Zeroing the speed also makes the movementSpeed > 0 test fail from then
                        // on, so firstFishReachedCenter fires only once.
                        exampleFish.GetComponent<Fish>().movementSpeed = 0;
                        firstFishReachedCenter.Invoke();
                    }
                    break;
                case TutorialPhase.TouchVerification:

                    // Declared here but in scope for the whole switch block, so later sections
                    // reuse it and set it to false first.
                    bool stopSpawn = false;
                    // With maxHealth 100, damage 10 and tv_HurtPossibilities 3, health of 70 or
                    // less switches to the ForDumb variant.
                    if(PlayerManager.Instance.Health <= PlayerManager.Instance.maxHealth - firstFishPrefab.GetComponent<Fish>().damage * tv_HurtPossibilities)
                    {
                        stopSpawn = true;
                        thatIdiotGotHurt.Invoke();
                        yield return new WaitForSeconds(tv_TimeToWaitBeforePhaseChange);
                        ChangePhase(TutorialPhase.TouchVerificationForDumb);
                    }
                    else
                    {
                        // After enough kills, spawning stops and the phase waits until every
                        // remaining tracked fish has been killed or removed.
                        if (killedFishes >= tv_FishToKill)
                        {
                            if(spawnedFishes.Count > 0)
                            {
                                stopSpawn = true;
                            }
                            else
                            {
                                exitTouchVerification.Invoke();
                                yield return new WaitForSeconds(tv_TimeToWaitBeforePhaseChange);
                                ChangePhase(TutorialPhase.SwipeExample);
                                // This break leaves the switch and skips the spawn below.
                                break;
                            }
                        }
                        if (!stopSpawn)
                        {
                            SpawnFishes(tv_SpawnDelta, firstFishPrefab);
                        }
                    }
                    break;
                case TutorialPhase.TouchVerificationForDumb:

                    stopSpawn = false;
                    if (PlayerManager.Instance.Health <= 0)
                    {
                        stopSpawn = true;
                        thatIdiotDied.Invoke();
                        yield return new WaitForSeconds(tvfd_TimeToWaitBeforePhaseChange);
                        // Changing to the same phase restarts it: kills go back to zero, Heal runs
                        // again and all tracked fishes are destroyed.
                        ChangePhase(TutorialPhase.TouchVerificationForDumb);
                    }
                    else
                    {
                        if (killedFishes >= tvfd_FishToKill)
                        {
                            if (spawnedFishes.Count > 0)
                            {
                                stopSpawn = true;
                            }
                            else
                            {
                                exitTouchVerificationForDumb.Invoke();
                                yield return new WaitForSeconds(tvfd_TimeToWaitBeforePhaseChange);
                                ChangePhase(TutorialPhase.SwipeExample);
                                break;
                            }
                        }
                        if (!stopSpawn)
                        {
                            SpawnFishes(tvfd_SpawnDelta, firstFishPrefab);
                        }
                    }
                    break;
                case TutorialPhase.SwipeExample:

                    stopSpawn = false;
                    
                    // spawnedFishes counts fishes still alive, so removals before the target is
                    // first reached let more fish spawn, and once spawnedAll flips none do. With
                    // se_FishToSpawn 4, four fishes must be alive at the same time.
                    if (spawnedFishes.Count >= se_FishToSpawn || spawnedAll)
                    {
                        stopSpawn = true;
                        if (!spawnedAll)
                        {
                            spawnedAll = true;
                            allFishesSpawned.Invoke();
                        }

                        // Runs every frame, keeping all remaining fishes still.
                        foreach(Transform spawned in spawnedFishes)
                        {
                            spawned.GetComponent<Fish>().movementSpeed = 0;
                        }

                        // The phase ends once the frozen fishes have all left the list through
                        // FishKilled or FishDied.
                        if(spawnedFishes.Count == 0)
                        {
                            exitSwipeExample.Invoke();
                            yield return new WaitForSeconds(se_TimeToWaitBeforePhaseChange);
                            ChangePhase(TutorialPhase.SwipeVerification);
                        }
                    }

                    if (!stopSpawn)
                    {
                        SpawnFishes(se_SpawnDelta, firstFishPrefab);
                    }
                    break;
                case TutorialPhase.SwipeVerification:

                    stopSpawn = false;
                    
                    if (PlayerManager.Instance.Health <= PlayerManager.Instance.maxHealth - firstFishPrefab.GetComponent<Fish>().damage * sw_HurtPossibilities)
                    {
                        stopSpawn = true;
                        thatIdiotGotHurt.Invoke();
                        yield return new WaitForSeconds(sw_TimeToWaitBeforePhaseChange);
                        ChangePhase(TutorialPhase.SwipeVerificationForDumb);
                    }
                    else
                    {
                        if (killedFishes >= sw_FishToKill)
                        {
                            if (spawnedFishes.Count > 0)
                            {
                                stopSpawn = true;
                            }
                            else
                            {
                                exitSwipeVerification.Invoke();
                                yield return new WaitForSeconds(sw_TimeToWaitBeforePhaseChange);
                                ChangePhase(TutorialPhase.RandomBallFish);
                                break;
                            }
                        }
                        if (!stopSpawn)
                        {
                            SpawnFishes(sw_SpawnDelta, firstFishPrefab);
                        }
                    }
                    break;
                case TutorialPhase.SwipeVerificationForDumb:

                    stopSpawn = false;
                    if (PlayerManager.Instance.Health <= 0)
                    {
                        stopSpawn = true;
                        thatIdiotDied.Invoke();
                        yield return new WaitForSeconds(swfd_TimeToWaitBeforePhaseChange);
                        ChangePhase(TutorialPhase.SwipeVerificationForDumb);
                    }
                    else
                    {
                        if (killedFishes >= swfd_FishToKill)
                        {
                            if (spawnedFishes.Count > 0)
                            {
                                stopSpawn = true;
                            }
                            else
                            {
                                exitSwipeVerificationForDumb.Invoke();
                                yield return new WaitForSeconds(swfd_TimeToWaitBeforePhaseChange);
                                ChangePhase(TutorialPhase.RandomBallFish);
                                break;
                            }
                        }
                        if (!stopSpawn)
                        {
                            SpawnFishes(swfd_SpawnDelta, firstFishPrefab);
                        }
                    }
                    break;
                case TutorialPhase.RandomBallFish:
                    // One secondFishPrefab fish is placed at spawnAllap and held still, and the
                    // phase ends when it leaves spawnedFishes.
                    if (!spawnedFish)
                    {
                        Fish fish = SpawnFish(secondFishPrefab, spawnAllap.position).GetComponent<Fish>();
                        fish.movementSpeed = 0;
                        spawnedFish = true;
                    }
                    if(spawnedFishes.Count == 0)
                    {
                        exitRandomBallFish.Invoke();
                        yield return new WaitForSeconds(rbf_TimeToWaitBeforePhaseChange);
                        ChangePhase(TutorialPhase.PowerUpExample);
                    }

                    break;
                case TutorialPhase.PowerUpExample:

                    if (!spawnedFish)
                    {
                        Fish fish = SpawnFish(napoleonFishPrefab, spawnNapoleon.position).GetComponent<Fish>();
                        fish.movementSpeed = 0;
                        spawnedFish = true;
                    }

                    // droppedPowerup is cleared after the event, so powerupReachedAir fires once
                    // for each registered power-up.
                    if (droppedPowerup && droppedPowerup.ReachedAir)
                    {
                        powerupReachedAir.Invoke();
                        droppedPowerup = null;
                    }

                    if (pickedPowerUp)
                    {
                        exitPowerUpExample.Invoke();
                        yield return new WaitForSeconds(pue_TimeToWaitBeforePhaseChange);
                        ChangePhase(TutorialPhase.TutorialEnd);
                    }

                    break;
                // TutorialEnd has no exit, so the routine just yields every frame from here on.
                case TutorialPhase.TutorialEnd:

                    break;
            }


            yield return null;
        }
    }

    /// <summary>
    /// Time is only added on frames when a phase calls this, and any overshoot is dropped. With
    /// deltaTime 1, a spawn happens on the first call at or past 1 second, and counting then
    /// restarts from 0.
    /// </summary>
    void SpawnFishes(float deltaTime, GameObject prefab)
    {
        passedTime += Time.deltaTime;
        if(passedTime >= deltaTime)
        {
            passedTime = 0;
            // Random.Range(0, 3) gives 0, 1 or 2, which select left, center or right.
            int screenY = Random.Range(0, 3);

            Vector3 spawnPosition = spawnCenter.position;
            
            if(screenY == 0)
            {
                spawnPosition = spawnLeft.position;
            }
            else if(screenY == 2)
            {
                spawnPosition = spawnRight.position;
            }


            SpawnFish(prefab, spawnPosition);
        }
    }

    GameObject SpawnFish(GameObject prefab, Vector3 spawnPosition)
    {
        GameObject obj = Instantiate<GameObject>(prefab, spawnPosition, Quaternion.identity);

        spawnedFishes.Add(obj.transform);

        return obj;
    }

    /// <summary>
    /// All resets happen before the enter event, so listeners see an empty list and zero kills.
    /// Heal(100, true) is called on every change, including restarts of the same phase.
    /// </summary>
    void ChangePhase(TutorialPhase newPhase)
    {
        currentPhase = newPhase;
        passedTime = 0;
        killedFishes = 0;
        PlayerManager.Instance.Heal(100, true);
        spawnedFish = false;
        foreach(Transform fish in spawnedFishes)
        {
            // Destroy takes effect later, but the list is cleared at once, so later FishKilled or
            // FishDied calls for these fishes find nothing to remove.
            Destroy(fish.gameObject);
        }
        spawnedFishes.Clear();

        Debug.Log("Starting " + newPhase.ToString());
        switch (newPhase)
        {
            case TutorialPhase.TouchExample:
                enterTouchExample.Invoke();
                exampleFish = Instantiate(firstFishPrefab, spawnCenter.position, Quaternion.identity).transform;
                break;
            case TutorialPhase.TouchVerification:
                enterTouchVerification.Invoke();
                break;
            case TutorialPhase.TouchVerificationForDumb:
                enterTouchVerificationForDumb.Invoke();
                break;
            case TutorialPhase.SwipeExample:
                enterSwipeExample.Invoke();
                break;
            case TutorialPhase.SwipeVerification:
                enterSwipeVerification.Invoke();
                break;
            case TutorialPhase.SwipeVerificationForDumb:
                enterSwipeVerificationForDumb.Invoke();
                break;
            case TutorialPhase.RandomBallFish:
                enterRandomBallFish.Invoke();
                break;
            case TutorialPhase.PowerUpExample:
                enterPowerUpExample.Invoke();
                break;
            case TutorialPhase.TutorialEnd:
                enterTutorialEnd.Invoke();
                break;
        }
    }

    /// <summary>
    /// Counts toward the kill goals and stops tracking the fish. List.Remove does nothing for a
    /// fish not in the list, such as exampleFish.
    /// </summary>
    public void FishKilled(Transform fish)
    {
        killedFishes++;
        spawnedFishes.Remove(fish);
    }

    /// <summary>
    /// Removes the fish without counting a kill, so it can empty the list but never advances a kill
    /// goal.
    /// </summary>
    public void FishDied(Transform fish)
    {
        spawnedFishes.Remove(fish);
    }

    public void PickedPowerUp()
    {
        pickedPowerUp = true;
    }

    /// <summary>
    /// Only the most recently registered power-up is watched.
    /// </summary>
    public void AddDroppedPowerUp(GoToAir powerup)
    {
        droppedPowerup = powerup;
        Debug.Log("Added PowerUp: " + powerup.gameObject.name);
    }

    public void ChangeScene(string name)
    {
        SceneManager.LoadScene(name);
    }
}
