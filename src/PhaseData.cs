/*
 * Asset for one game phase, created from the Data/Phase menu. It holds the base fish, a list of
 * fish entries, an end boss prefab, a progression flag and timing values in seconds. It has no
 * methods of its own.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Phase-", menuName = "Data/Phase")]
public class PhaseData : ScriptableObject
{
    [Header("Fishes")]
    [Tooltip("Pesce spawnato ad ogni ondata")]
    public GameObject baseFish;

    [Tooltip("Lista di pesci da spawnare")]
    public Spawner.FishToSpawn[] fishesToSpawn;
    [Tooltip("Boss di fine ondata")]
    public GameObject bossPrefab;

    [Header("Progression control")]
    public bool hasProgression = false;

    [Header("Time Parameters")]
    [Tooltip("Durata in secondi della fase")] public float duration = 60;
    [Tooltip("Distanza temporale dalla fine della fase che indica quando far apparire il timer. Es se la fase dura 60s e la variabile è 20s, dopo 40s apparirà il timer che segna i 20s mancanti")] public float timerTimeToAppear = 30;
    [Tooltip("Tempo fra due wave")] public float waveDelta = 4;
    [Tooltip("Tempo di spawn fra due pesci")] public float queueDelta = 0.35f;
}
