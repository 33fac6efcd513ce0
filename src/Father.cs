/*
 * Queues a random number of copies of sonsPrefab on the scene's Spawner each time SpawnSons is
 * called.
 */
using UnityEngine;

[RequireComponent(typeof(Fish))]
public class Father : MonoBehaviour
{
	public GameObject sonsPrefab;
	
	[Range(1, 9)]
	public int sonsMinimum;

	[Range(2, 10)]
	public int sonsMaximum;
	
	public void SpawnSons()
    {
		Spawner spawner = FindObjectOfType<Spawner>();
		
		// Integer Random.Range excludes its max, so minimum 2 and maximum 4 give Range(1, 4) =
		// 1..3, plus one: 2 to 4 sons.
		float sonsToSpawn = Random.Range(sonsMinimum - 1, sonsMaximum) + 1;
		
		for (int i = 0; i < sonsToSpawn; i++)
        {
			spawner.AddFishToSpawn(sonsPrefab);
        }
	}
}
