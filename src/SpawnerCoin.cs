using UnityEngine;

public class SpawnerCoin : MonoBehaviour
{
    private Transform myTranform;
    [SerializeField]
    private GameObject prefabCoin;
    private Fish fish;

    private void Start()
    {
        myTranform = GetComponent<Transform>();
        // Watches the first Fish found at Start, not necessarily one tied to this spawner.
        fish = FindObjectOfType<Fish>();
    }

    private void Update()
    {
        // Spawns a coin every frame while that fish's life stays at or below zero.
        if(fish.life <= 0)
        {
            SpawnCoinDD();
        }
    }

    private void SpawnCoinDD()
    {
        Instantiate(prefabCoin, myTranform.position, Quaternion.identity);
    }

    
}
