/*
 * Spawns enemies in waves. The first wave starts on the first Update, and its enemies appear one
 * at a time at random spawn points, TimeBetweenEnemies seconds apart. The next wave starts only
 * when EnemyDefeated has been called for every enemy of the current wave after all of them
 * spawned. Past the last wave nothing more starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Wave
{
    public int EnemiesPerWave;
    public GameObject Enemy;
}

public class SpawnBoss : MonoBehaviour
{
    public Wave[] Waves;
    public Transform[] SpawnPoints;
    public float TimeBetweenEnemies = 2;

    private int _totalEnemiesInCurrentWave;
    private int _enemiesInWaveLeft;
    private int _spawnedEnemies;
    private int _currentWave;
    private int _totalWaves;
    // Start is called before the first frame update
    void Start()
    {
        _currentWave = -1;
        // Holds the last valid index, so with 3 waves StartNextWave spawns for indices 0, 1 and 2.
        _totalWaves = Waves.Length - 1;
    }

    // Update is called once per frame
    void Update()
    {
        // Only the first wave starts here; each later one waits for EnemyDefeated.
        if (_currentWave < 0) StartNextWave();
    }

    private void StartNextWave()
    {
        _currentWave++;

        if (_currentWave > _totalWaves)
        {
            return;
        }

        _totalEnemiesInCurrentWave = Waves[_currentWave].EnemiesPerWave;
        // The counters restart per wave. _enemiesInWaveLeft rises as each enemy spawns and falls
        // with each EnemyDefeated.
        _enemiesInWaveLeft = 0;
        _spawnedEnemies = 0;

        StartCoroutine(SpawnEnemies());

    }

    IEnumerator SpawnEnemies()
    {
        var enemy = Waves[_currentWave].Enemy;

        while (_spawnedEnemies < _totalEnemiesInCurrentWave)
        {
            _spawnedEnemies++;
            _enemiesInWaveLeft++;

            int spawnIndex = Random.Range(0, SpawnPoints.Length);

            Instantiate(enemy, SpawnPoints[spawnIndex].position, SpawnPoints[spawnIndex].rotation);

            // The wait follows every spawn, including the last one.
            yield return new WaitForSeconds(TimeBetweenEnemies);
        }

        yield return null;
    }

    public void EnemyDefeated()
    {
        _enemiesInWaveLeft--;

        // Requiring all spawns stops a wave from ending early when every enemy spawned so far is
        // defeated before the rest appear.
        if (_enemiesInWaveLeft == 0 && _spawnedEnemies == _totalEnemiesInCurrentWave)
        {
            StartNextWave();
        }
    }


}
