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
        // Spawns one coin when that fish's life drops to zero, then stops watching it.
        if(fish && fish.life <= 0)
        {
            SpawnCoinDD();
            fish = null;
        }
    }

    private void SpawnCoinDD()
    {
        Instantiate(prefabCoin, myTranform.position, Quaternion.identity);
    }

    
}
