/*
 * Crosses the screen again and again along its mesh's forward direction, spawning minions at an
 * interval that keeps shrinking, and bursts into coins when its health runs out. Start sets health
 * and calls EnterScreen, which teleports it to a random registered entrance point and sets a speed
 * so the crossing takes about insideScreenTime seconds. On each unpaused frame, Update shortens
 * the spawn interval, spawns a minion when the timer reaches it, moves the boss, and starts a new
 * entrance once the boss has been seen and then left the view. Hurt counts health down. At zero,
 * Die drops coins from the scene's chest, and a coroutine shrinks and destroys the boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class Boss1 : MonoBehaviour
{
    private Animator animator;

    [SerializeField]
    private CardData card;

    [Header("Mesh")]
    [SerializeField] private GameObject mesh;

    [Header("Minions")]
    [SerializeField] private Transform minionSpawnPosition;
    [SerializeField] private GameObject minionPrefab;
    /// <summary>
    /// Seconds between minion spawns. Update lowers it by deltaDecrementPerSecond each second down
    /// to minimumSpawnDelta, so with the defaults it goes from 1 to 0.2 in 16 seconds.
    /// </summary>
    [SerializeField] private float spawnDelta = 1f;
    [SerializeField] private float deltaDecrementPerSecond = 0.05f;
    [SerializeField] private float minimumSpawnDelta = 0.2f;
    private float spawnTimer;
    [SerializeField] private bool randomizeSpeed = false;

    [Header("Stats")]
    [SerializeField] private int maxHealth = 100;
    [SerializeField] private float health = 100;

    [Header("Movement speed")]
    [SerializeField] private float defaultMovementSpeed = 2.5f;
    [SerializeField] private Vector2 speedRandomMinMax = new Vector2(2f, 3f);
    /// <summary>
    /// Units per second along the mesh's forward. EnterScreen recomputes it on each entrance and
    /// GetSmallerAndDie sets it to zero.
    /// </summary>
    private float movementSpeed = 3.5f;


    [Header("Screen Appearance")]
    [SerializeField] private float insideScreenTime = 5.5f;
    [SerializeField] private bool randomizeInsideScreenTime = true;
    [SerializeField] private Vector2 randScreenTimeMinMax = new Vector2(5f, 6f);

    [Header("Drops")]
    [SerializeField] private GameObject coinToDropPrefab;
    [SerializeField] private int coinsToDrop = 25;

    [SerializeField] private float dropDelta = 0.1f;

    /// <summary>
    /// Length of the boss along z. IsInView tests a point half of this away from the position,
    /// toward z = 0.
    /// </summary>
    [SerializeField] private float limits = 1f;
    [Header("Dimensions")]
    [SerializeField] private float limitsOffset = 0f;

    /// <summary>
    /// Set by EnterScreen and cleared on the first frame the boss is in view. While it is set,
    /// being out of view does not start another entrance, which lets the boss approach from off
    /// screen.
    /// </summary>
    private bool enteringScreen = false;

    private Chest chest;

    private void Awake()
    {
        // Looked up once here; Die drops the coins through this chest.
        chest = FindObjectOfType<Chest>();

        animator = GetComponent<Animator>();

        if (!chest)
        {
            Debug.LogError(name + " - Boss1 [Awake]: Chest not found in scene."); ;
        }

        // TeleportToEntrance picks an index with Random.Range(0, Count), so at least one point
        // must be registered by this time.
        if (BossEntrancePoint.Count <= 0)
        {
            Debug.LogError(name + " - Boss1 [Awake]: No entrance point found.");
        }

        if (!minionSpawnPosition)
        {
            Debug.LogError(name + " - Boss1 [Awake]: Missing spawn position for minions, will be used the center of the gameObject.");
        }

        // Meeting this boss unlocks its compendium card. The null-conditional skips the call when
        // card is null.
        card?.Unlock();
    }


    private void Start()
    {
        health = maxHealth;
        movementSpeed = defaultMovementSpeed;
        EnterScreen();
    }

    private void Update()
    {
        // While the game manager reports a pause, nothing advances: no spawn timing, no movement,
        // no entrances.
        if (SingletonSemiGod<GameManager>.Instance.Paused)
        {
            return;
        }

        // At 60 fps with the default rate, each frame lowers spawnDelta by 0.05 / 60, about
        // 0.00083.
        float delta = deltaDecrementPerSecond * Time.deltaTime;

        spawnDelta -= delta;

        if (spawnDelta <= minimumSpawnDelta)
            spawnDelta = minimumSpawnDelta;

        spawnTimer += Time.deltaTime;

        if (spawnTimer >= spawnDelta)
        {
            // The timer restarts at zero instead of subtracting the interval, so time left over
            // from a long frame is dropped.
            spawnTimer = 0;

            SpawnMinion();
        }

        Move();

        if (IsInView())
            enteringScreen = false;

        if (!IsInView() && !enteringScreen)
        {
            EnterScreen();
        }
    }

    private bool IsInView()
    {
        // The test point is shifted half of limits toward z = 0, on the side the boss comes from.
        // That point must be inside the view before the boss counts as visible.
        var screenPoint = Camera.main.WorldToViewportPoint(new Vector3(transform.position.x, transform.position.y, transform.position.z - limitsOffset + (limits/2)));

        if (transform.position.z > 0)
             screenPoint = Camera.main.WorldToViewportPoint(new Vector3(transform.position.x, transform.position.y, transform.position.z + limitsOffset - (limits / 2)));

        // Viewport z > 0 means the point is in front of the camera, and x and y must lie strictly
        // between 0 and 1.
        return screenPoint.z > 0 && screenPoint.x > 0 && screenPoint.x < 1 && screenPoint.y > 0 && screenPoint.y < 1;
    }

    private void EnterScreen()
    {
        TeleportToEntrance();

        enteringScreen = true;

        if (randomizeInsideScreenTime)
        {
            insideScreenTime = Random.Range(randScreenTimeMinMax.x, randScreenTimeMinMax.y);
        }

        // The distance to the same point at z = 0, doubled, is taken as the length of one
        // crossing. For example, an entrance at z = -12 with insideScreenTime 6 gives 24 / 6 = 4
        // units per second.
        var mainCameraPos = new Vector3(transform.position.x, transform.position.y, 0);

        var distance = Vector3.Distance(transform.position, mainCameraPos) * 2;

        movementSpeed = distance / insideScreenTime;
    }

    private void Move()
    {
        transform.position += mesh.transform.forward.normalized * movementSpeed * Time.deltaTime;
    }

    private void TeleportToEntrance()
    {
        transform.position = BossEntrancePoint.RegisteredPoints[Random.Range(0, BossEntrancePoint.Count)].position;


        // An entrance on the positive z side flips the mesh 180 degrees about x, so its forward,
        // and with it Move, points toward negative z. Any other entrance resets the mesh to zero
        // rotation.
        if (transform.position.z > 0)
        {
            if (mesh.transform.eulerAngles != new Vector3(180,0,0))
            {
                mesh.transform.eulerAngles = new Vector3(180, 0, 0);
            }
        }
        else if(mesh.transform.eulerAngles != new Vector3(0, 0, 0))
        {
            mesh.transform.eulerAngles = new Vector3(0, 0, 0);
        }
    }
    private void SpawnMinion()
    {
        Vector3 spawnPos = transform.position;

        // Without a spawn position the minion appears at the boss's own position.
        if (minionSpawnPosition)
        {
            spawnPos = minionSpawnPosition.position;
        }

        GameObject prefab = Instantiate(minionPrefab, spawnPos, minionPrefab.transform.localRotation);
        // Each minion gets a random registered exit point. Its prefab root must carry a Fish
        // component, and at least one FishExitPoint must be registered.
        prefab.GetComponent<Fish>().SetExitPoint(FishExitPoint.RegisteredPoints[Random.Range(0, FishExitPoint.Count)]);
    }

    public void Hurt(float damage)
    {
        // Hits after death, in the frame before the collider goes, are ignored.
        if (health <= 0) return;

        health -= damage;

        if (health <= 0)
        {
            Die();
            // The counter rises once per boss, because later hits return early at the health
            // check.
            AchievementManager.countBoss1++;
        }
        else
        {
            // Hits the boss survives play the Bump animation trigger.
            animator.SetTrigger("Bump");
        }
    }

    private void Die()
    {
        // The chest must exist here; Awake only logs an error when it is missing.
        chest.DropMoney(coinToDropPrefab, coinsToDrop, dropDelta);
        // The chest drop happens once here; Hurt ignores later hits and the coroutine removes the
        // collider.
        StartCoroutine(GetSmallerAndDie(0.35f));

    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        // Draws the z span that IsInView reasons about, centred at the offset position.
        Gizmos.DrawWireCube(new Vector3(transform.position.x, transform.position.y, transform.position.z + limitsOffset), new Vector3(1, 0, limits));
    }

    /// <summary>
    /// Stops movement, removes the first collider found on the boss or its children and the
    /// animator, then shrinks the scale by 30% each frame for the given seconds before destroying
    /// the object. At 60 fps, 0.35 s is about 21 frames, which leaves under a thousandth of the
    /// original size.
    /// </summary>
    IEnumerator GetSmallerAndDie(float duration)
    {
        movementSpeed = 0;
        float passedTime = 0;

        Destroy(GetComponentInChildren<Collider>());
        Destroy(animator);

        while (passedTime <= duration)
        {
            passedTime += Time.deltaTime;
            transform.localScale *= 0.7f;
            yield return null;
        }

        Destroy(gameObject);
    }
}
