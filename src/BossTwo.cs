/*
 * Every five seconds, starting after one, spawns a random batch of coral prefabs at random points
 * inside its own box collider. It takes damage from any object with a CoralBehaviour that collides
 * with it. At zero health it is destroyed, the boss-two achievement count rises, and the game
 * manager's bossfight flag is cleared.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
public class BossTwo : MonoBehaviour
{
    [SerializeField] private float health;
    [Header("Stats")]
    [SerializeField] private float maxHealth = 100;

    [SerializeField] private int minPrefab = 1;
    [SerializeField] private int maxPrefab = 5;

    [Header("Coral")]
    [SerializeField] private GameObject prefabCoral;
    BoxCollider box;







    void Awake()
    {
        box = GetComponent<BoxCollider>();
        if (!prefabCoral)
        {
            Debug.Log("Missin Prefab Corallo");
        }


    }

    void Start()
    {
       
        health = maxHealth;
        // InvokeRepeating finds the method by its name string, so renaming SpawnerCorallo would
        // stop the spawning.
        InvokeRepeating("SpawnerCorallo", 1f, 5f);
    }



    private void SpawnerCorallo()
    {
        // The integer Random.Range excludes its upper bound, so with 1 and 5 a batch holds 1 to 4
        // corals.
        int spawnenemy = Random.Range(minPrefab, maxPrefab);

        for (int i = 0; i < spawnenemy; i++)
        {
            Vector3 pos;

            // bounds is the collider's world-space box, so a coral can appear anywhere inside its
            // volume.
            pos.x = Random.Range(box.bounds.min.x, box.bounds.max.x);
            pos.y = Random.Range(box.bounds.min.y, box.bounds.max.y);
            pos.z = Random.Range(box.bounds.min.z, box.bounds.max.z);
            pos = new Vector3(pos.x, pos.y, pos.z);
            GameObject prefab = Instantiate(prefabCoral, pos, prefabCoral.transform.rotation);
        }
    }


    public void Hurt(float damage)
    {
        // Destroy takes effect at frame end, so further hits that frame are ignored here.
        if (health <= 0) return;

        health -= damage;

        if (health <= 0)
        {
            Die();
            AchievementManager.countBoss2++;
            Debug.Log(" count Achievement boss2");


        }
    }

    private void Die()
    {
        Destroy(this.gameObject);
        // Destroy is deferred to the end of the frame, so the lines after it still run.
        SingletonSemiGod<GameManager>.Instance.bossfight = false;
        Debug.Log("DieBoss2");
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Damage is taken from the coral that collided.
        CoralBehaviour coral = collision.gameObject.GetComponent<CoralBehaviour>();

        if(coral)
        {

            Debug.Log("Chocaste con una coral");
            Hurt(coral.damage);
            // Each coral deals its damage and is then removed.
            Destroy(collision.gameObject);
        }
    }
}
