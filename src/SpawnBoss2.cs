/*
 * Holds a boss-two prefab and a public spawn flag that Start clears; while the flag is set, Update
 * logs a message every frame.
 */
using UnityEngine;

public class SpawnBoss2 : MonoBehaviour
{
    [SerializeField] private GameObject prefabBoss2;

    public bool spawn;
    void Awake()
    {
        if (!prefabBoss2)
        {
            Debug.Log("Missin Prefab Boss2");
        }
    }
    void Start()
    {
        spawn = false;
    }






    // Update is called once per frame
    void Update()
    {
        if (spawn)
        {
            Debug.Log("Boss2 ");
        }
    }

    void SpawnBoss(GameObject prefab)
    {
    }
}
