/*
 * Each time more than timeSpawn seconds build up, instantiates numSpawn copies of prefab at trans
 * with no rotation.
 */
using UnityEngine;

public class SpawnerBasic : MonoBehaviour
{
    public Transform trans;
    public GameObject prefab;
    float numSpawn = 4f;
    float timeInit;
    float timeSpawn = 2f;

    void Update()
    {
        timeInit += Time.deltaTime;
        if(timeInit > timeSpawn)
        {
            // Restarting at zero drops any surplus time, so batches of four come about every two
            // seconds and never sooner.
            timeInit = 0;
            for (int i = 0; i < numSpawn; i++)
            {
                GameObject objectPrefab = Instantiate(prefab, trans.position, Quaternion.identity);
            }
            
            
        }
    }
}
