/*
 * Spawns fish in timed waves for the current phase, and starts a boss fight when the phase runs
 * out. Every waveDelta seconds Update adds a wave to the toSpawn queue. It then releases queued
 * prefabs one at a time, with queueDelta seconds of unpaused time between them, using SpawnTimer
 * and the isTimeToSpawn flag. ChangePhase copies timing and fish lists from a PhaseData entry, and
 * EndPhase moves to the next entry or stays on the last one. While the GameManager reports pause
 * or bossfight, Update returns at once, so the wave and phase timers hold still.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : SingletonSemiGod<Spawner>
{
    [Header("Position variation parameters")]
    public float zMinimum = -7;
    public float zMaximum = 6;
    private GameManager gm;
    [Header("Phases")]
    [SerializeField] List<PhaseData> phases;
    PhaseData currentPhase;
    public PhaseData CurrentPhase => currentPhase;
    int currentPhaseIndex;
    GameObject baseFish;
    /// <summary>
    /// This is the same array object as the current PhaseData's, so changes to currentPercentage
    /// are written into that phase's own array.
    /// </summary>
    FishToSpawn[] fishesToSpawn;
    float duration = 60.0f, waveTimer, waveDelta = 4.0f, phaseTimer, queueDelta = 0.35f;
    bool isTimeToSpawn = true;

    [Header("Spawn Positions")]
    public Transform moonFishSpawn;

    [Header("Exit points")]
    public Transform[] exitPoints;

    Queue<GameObject> toSpawn;

    [System.Serializable]
    public struct FishToSpawn
    {
        public GameObject prefab;
        public float startSpawnPercentage;
        /// <summary>
        /// Added to the chance after each miss. For example, start 20 and gain 10 gives chances of
        /// 20, 30, 40 and so on, until a hit resets it to 20.
        /// </summary>
        public float percentageGainPerWave;
        /// <summary>
        /// Runtime chance in percent. ChangePhase sets it, and each wave roll resets or raises it.
        /// </summary>
        [HideInInspector] public float currentPercentage;
    }
    /// <summary>
    /// Logs missing references and loads the first phase. phases needs at least one entry, because
    /// phases[0] is read without a check.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        gm = FindObjectOfType<GameManager>();

        if (!gm)
        {
            Debug.LogError(name + " - FishBaseMovement [Awake]: Game Manager not found in scene.");
        }

        // Error handling.
        int index = 0;
        if (exitPoints.Length > 0)
        {
            foreach (Transform exitPoint in exitPoints)
            {
                if (!exitPoint)
                {
                    Debug.LogError(name + " - EnemySpawn [Awake]: Missing Exit Point Reference n° " + index);
                }
                index++;
            }
        }
        else
        {
            Debug.LogError(name + " - EnemySpawn [Update]: Exit Points array is empty.");
        }


        currentPhaseIndex = 0;
        // Must run before the checks below, because baseFish and fishesToSpawn are only set by
        // ChangePhase.
        ChangePhase(phases[currentPhaseIndex]);

        if (!baseFish)
        {
            Debug.LogError(name + " - PhaseData [ScriptableObject]: Missing Base Fish reference.");
        }

        if (fishesToSpawn.Length == 0)
        {
            Debug.LogWarning(name + " - PhaseData [ScriptableObject]: Fishes To Spawn array is empty. Only the base fish will be spawned");
            return;
        }
        index = 0;
        while(index < fishesToSpawn.Length)
        {
            fishesToSpawn[index].currentPercentage = fishesToSpawn[index].startSpawnPercentage;
            index++;
        }
    }

    private void Start()
    {
        toSpawn = new Queue<GameObject>();
    }


    void Update()
    {
        if(gm.Paused || gm.bossfight)
        {
            return;
        }

        // waveDelta falls linearly, and queueDelta shrinks by its ratio to waveDelta, so that
        // ratio stays about constant until queueDelta reaches the 0.05 floor. With 0.35, 4 and an
        // increment of 0.1, waveDelta drops 0.1 per second and queueDelta drops 0.00875 per
        // second.
        if (currentPhase.hasProgression)
        {
            float delta = queueDelta / waveDelta * gm.waveDeltaIncrement * Time.deltaTime;
            queueDelta = Mathf.Clamp(queueDelta - delta, 0.05f, int.MaxValue);
            waveDelta -= gm.waveDeltaIncrement * Time.deltaTime;
        }

        if (isTimeToSpawn && toSpawn.Count > 0)
        {
            SpawnFish(toSpawn.Dequeue());
            isTimeToSpawn = false;
            StartCoroutine(SpawnTimer(queueDelta));
        }

        waveTimer += Time.deltaTime;
        if (waveTimer >= waveDelta)
        {
            waveTimer = 0;
            // Each wave always holds the base fish, followed by any extra entries that win their
            // roll.
            toSpawn.Enqueue(baseFish);

            // Indexing the array writes currentPercentage into the stored struct, whereas a
            // foreach would only change a copy.
            for (int i = 0; i < fishesToSpawn.Length; i++)
            {
                // Random.Range(int, int) returns 0 to 99. At 0% an entry never spawns, and at 100%
                // or more it always spawns.
                if (Random.Range(0, 100) < fishesToSpawn[i].currentPercentage)
                {
                    toSpawn.Enqueue(fishesToSpawn[i].prefab);
                    fishesToSpawn[i].currentPercentage = fishesToSpawn[i].startSpawnPercentage;
                }
                else
                {
                    fishesToSpawn[i].currentPercentage += fishesToSpawn[i].percentageGainPerWave;
                }
            }
        }

        phaseTimer += Time.deltaTime;
        // The boss timer shows once the remaining time falls to timerTimeToAppear. With a duration
        // of 60 and a value of 10, it shows from 50 seconds on.
        if (phaseTimer >= duration - currentPhase.timerTimeToAppear)
        {
            gm.UiManager.ActivateBossTimer();
        }
        else
        {
            gm.UiManager.DeactivateBossTimer();
        }

        gm.UiManager.SetBossTimer((int)(duration - phaseTimer));

        if (phaseTimer >= duration)
        {
            EndPhase();
            phaseTimer = 0;
        }
    }

    /// <summary>
    /// The boss comes from currentPhase before ChangePhase replaces it, so it belongs to the phase
    /// that just ended. After the last phase, the index stays on the final entry and that phase is
    /// loaded again. Setting bossfight stops Update at its first check.
    /// </summary>
    public void EndPhase()
    {
        currentPhaseIndex++;
        if(currentPhaseIndex >= phases.Count)
        {
            currentPhaseIndex = phases.Count - 1;
        }
        Instantiate<GameObject>(currentPhase.bossPrefab, new Vector3(100, 0, 100), Quaternion.identity);
        ChangePhase(phases[currentPhaseIndex]);
        gm.bossfight = true;
    }



    void ChangePhase(PhaseData phase)
    {
        currentPhase = phases[currentPhaseIndex];
        baseFish = phase.baseFish;
        fishesToSpawn = phase.fishesToSpawn;
        duration = phase.duration;
        waveDelta = phase.waveDelta;
        queueDelta = phase.queueDelta;
        for (int i = 0; i < fishesToSpawn.Length; i++)
            fishesToSpawn[i].currentPercentage = fishesToSpawn[i].startSpawnPercentage;
    }

    /// <summary>
    /// Counts only frames that aren't paused. Update stops during a pause, but this coroutine keeps
    /// running.
    /// </summary>
    IEnumerator SpawnTimer(float delta)
    {
        float passedTime = 0;
        bool finished = false;
        while (!finished)
        {
            if (!gm.Paused)
            {
                passedTime += Time.deltaTime;
            }
            if (passedTime >= delta)
            {
                finished = true;
                isTimeToSpawn = true;
            }
            yield return null;
        }
    }

    public void AddFishToSpawn(GameObject prefab)
    {
        toSpawn.Enqueue(prefab);
    }

    /// <summary>
    /// Places the fish at a random z offset from the spawner. A prefab with a MoonFish component
    /// goes to moonFishSpawn instead when that is set; otherwise an error is logged and the random
    /// position is kept.
    /// </summary>
    void SpawnFish(GameObject prefab)
    {
        float zVariation = Random.Range(zMinimum, zMaximum);

        Vector3 spawnPosition = transform.position + new Vector3(0, 0, zVariation);
        if (prefab.GetComponent<MoonFish>())
        {
            if (moonFishSpawn)
            {
                spawnPosition = moonFishSpawn.position;
            }
            else
            {
                Debug.LogError(name + " - Spawner [SpawnFish]: Missing moon fish spawn position.");
            }
        }

        GameObject fish = Instantiate<GameObject>(prefab, spawnPosition, Quaternion.identity);


        // Getting a random exit point to fish.
        int exitIndex;

        // Random.Range(int, int) leaves out the maximum, so the index runs from 0 to Length - 1,
        // and exitPoints must not be empty.
        exitIndex = Random.Range(0, exitPoints.Length);
        fish.GetComponent<Fish>().SetExitPoint(exitPoints[exitIndex]);
    }
}
