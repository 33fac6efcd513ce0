/*
 * Fish that may drop one power-up when it dies: Start picks one entry of powerUps at random, and
 * Die rolls it against its probabilityToSpawn before the normal death.
 */
using UnityEngine;
using static Fish;

public class FishDrop : Fish
{
    #region parameters

    [System.Serializable]
    public struct SpawnablePowerUp
    {
        public GameObject prefab;
        public float probabilityToSpawn;
    }

    public SpawnablePowerUp[] powerUps;
    private SpawnablePowerUp powerUp;
    private readonly int probabilityRange = 100;

    #endregion

    protected override void Start()
    {
        base.Start();
        // The int Range excludes Length, so the index is valid for a non-empty array; with an
        // empty array powerUp keeps its default value.
        int index = Random.Range(0, powerUps.Length);
        if (powerUps.Length > 0) powerUp = powerUps[index];
    }

    public override void Die(HurtMode deathMode)
    {
        if(powerUps.Length == 0)
            Debug.LogWarning(this.name + " - FishDrop [Die]: Power Ups array has no elements.");

        // Range(0,100) gives 0..99 and the test uses <, so 0 never drops and 100 always drops.
        if(Random.Range(0, probabilityRange) < powerUp.probabilityToSpawn)
        {
            // Spawned at the fish's position with the prefab's own local rotation.
            Instantiate(powerUp.prefab, transform.position, powerUp.prefab.transform.localRotation);
        }

        base.Die(deathMode);
    }

    public override void Hurt(HurtMode hurtMode, float amount)
    {
        DefaultHurt(hurtMode, amount);
    }
}
