/*
 * Runs the player donut: health with hurt, heal and death, and a swipe force that slides it along
 * z before easing it back to z 0. It also picks a mesh stage from health and tracks poison and two
 * State slots, one for good and one for bad effects. Once the player is dead, Update does nothing.
 * Otherwise it refreshes the mesh stage even while paused, then moves the donut and ticks both
 * states only while the game runs. Death is one-way: Die clears isAlive, and a coroutine sinks the
 * donut before calling the game manager's Lose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class PlayerManager : SingletonSemiGod<PlayerManager>
{
    /// <summary>
    /// Found in Awake by searching the scene and handed to both State slots; Update and DieRoutine
    /// also use it.
    /// </summary>
    private GameManager gm;

    public bool canTouch = true;
    public bool canSwipe = true;

    #region Parameters

    [Header("Player Parameters")]
    public float maxHealth = 100.0f;
    public float damage = 1.0f;
    public float aoeRadius = 1.0f;

    /// <summary>
    /// deathDuration is in seconds; drowSpeed is the leftward speed while dying, in units per
    /// second.
    /// </summary>
    [SerializeField] private float deathDuration = 1.0f;
    [SerializeField] private float drowSpeed = 1.0f;

    public bool godMode;
    public bool aoeTouch;
    private bool poisoned;

    public Fish.PhysicForce swipeForce = new Fish.PhysicForce(Vector3.zero, 0.0f, 0.0f);
    public Fish.SwipeWeakness swipeWeakness = Fish.SwipeWeakness.Medium;

    #region Properties

    public bool Poisoned => poisoned;

    public float Health => health;

    public bool IsAlive => isAlive;

    public bool ReturningToPosition => returningToPosition;

    #endregion

    #endregion

    #region Info

    [Header("Info")]
    public float money;

    /// <summary>
    /// Set to maxHealth in Start and kept between 0 and maxHealth by Hurt and Heal.
    /// </summary>
    [SerializeField] float health;

    #endregion

    #region Animation

    [Header("Animations")]
    [SerializeField] bool doDamageBounceAnimation = true;
    [SerializeField] bool doPowerUPAnimation = true;

    private Animator animator;

    #endregion

    #region Models

    [Header("Models")]
    public GameObject defaultDonutMesh;
    public Material defatulDonutDefaultMaterial;
    public Material defaultDonutImmortalMaterial;

    [System.Serializable]
    public struct Donut
    {
        public float health;
        public GameObject obj;
        public Material defaultDonutMaterial;
        public Material immortalDonutMaterial;
    }
    public Donut[] donutStages;

    #endregion


    #region Health VFX

    [Header("Heal VFX")]
    public ParticleSystem healVFX;

    public ParticleSystem hurtVFX;

    #endregion

    #region Death and Swipe

    private bool isAlive = true;
    /// <summary>
    /// -1 means no stage matches and the default mesh is shown.
    /// </summary>
    private int currentDonutIndex = -1;

    /// <summary>
    /// Half-width of the allowed z band around the rest line; returnSpeed is in units per second.
    /// </summary>
    [SerializeField] float swipeRange = 3;
    [SerializeField] float returnSpeed = 3.5f;

    private State badState;
    private State goodState;

    private bool returningToPosition = false;

    #endregion


    #region MonoBehaviours

    protected override void Awake()
    {
        base.Awake();

        animator = GetComponent<Animator>();
        gm = FindObjectOfType<GameManager>();

        if (!gm)
        {
            Debug.LogError("" + this.name + " - FishBaseMovement [Awake]: Game Manager not found in scene.");
        }

        // Two separate slots, so a good state and a bad state are held independently.
        badState = new State(gm);
        goodState = new State(gm);
    }

    private void Start()
    {
        health = maxHealth;
    }

    private void Update()
    {
        // Once dead, nothing here runs, so the stage meshes hidden by DieRoutine stay hidden.
        if (!isAlive) return;

        // Runs before the pause check, so the mesh follows health even while paused.
        ChangeDonut();

        if (gm.Paused) return;

        // Rest point: current x and y with z set to 0.
        Vector3 referencePos = new Vector3(transform.position.x, transform.position.y, 0.0f);

        if (!returningToPosition)
        {
            swipeForce.Update();

            Debug.DrawLine(this.transform.position, this.transform.position + swipeForce.direction * swipeForce.intensity, Color.green, 0.1f);

            // Zeroing x leaves the swipe moving only along y and z, and the bound below checks z
            // only.
            swipeForce.direction.x = 0.0f;

            Vector3 swipeVector = swipeForce.direction * swipeForce.intensity * Time.deltaTime;
            Vector3 checkVector = transform.position + swipeVector;

            // A spent force away from the rest point starts the return.
            if(swipeForce.intensity <= 0.0f && transform.position != referencePos)
            {
                returningToPosition = true;
            }

            // The move is applied once while it stays inside both bounds; past either bound the
            // return starts.
            if (checkVector.z > -swipeRange && checkVector.z < swipeRange)
            {
                transform.position += swipeVector;
            }
            else
            {
                returningToPosition = true;
            }
        }
        else
        {
            Vector3 prePos = transform.position;

            // MoveTowards steps at most returnSpeed * deltaTime and never overshoots: at 3.5 and
            // 60 fps that is about 0.058 units per frame.
            Vector3 returnPos = Vector3.MoveTowards(transform.position, referencePos, returnSpeed * Time.deltaTime);
            transform.position += returnPos - prePos;

            // Exact equality is reached because MoveTowards lands on the target; the force is then
            // cleared so the old swipe does not resume.
            if (transform.position == referencePos)
            {
                returningToPosition = false;
                swipeForce = new Fish.PhysicForce(Vector3.zero, 0.0f, 0.0f);
            }
        }

        badState.Update();
        goodState.Update();
    }

    void ChangeDonut()
    {
        // Reset every frame; the last stage in array order whose threshold fits wins. Example:
        // with thresholds 75, 50, 25 and health 40, both 75 and 50 match and the later 50 wins,
        // giving index 1. At health 80 nothing matches.
        currentDonutIndex = -1;

        int count = 0;
        foreach(Donut donut in donutStages)
        {
            if (health <= donut.health)
            {
                currentDonutIndex = count;
            }
            count++;
        }

        if(currentDonutIndex >= 0)
        {
            count = 0;
            // Hides the default mesh and shows only the chosen stage.
            defaultDonutMesh.SetActive(false);

            foreach(Donut donut in donutStages)
            {
                if (count != currentDonutIndex) donut.obj.SetActive(false);
                else donut.obj.SetActive(true);

                count++;
            }
        }
        else
        {
            defaultDonutMesh.SetActive(true);

            foreach (Donut donut in donutStages)
            {
                donut.obj.SetActive(false);
            }
        }
    }

    #endregion

    #region Control

    public void LockTouch()
    {
        canTouch = false;
    }

    public void UnlockTouch()
    {
        canTouch = true;
    }

    public void LockSwipe()
    {
        canSwipe = false;
    }

    public void UnlockSwipe()
    {
        canSwipe = true;
    }

    #endregion

    #region Poison

    public void Poison()
    {
        // Besides setting poisoned, this vibrates the device and queues the stun sound for
        // AudioManager.
        Handheld.Vibrate();
        poisoned = true;
        AudioManager._stun = true;
        
    }

    public void CurePoison()
    {
        poisoned = false;
    }

    #endregion

    #region State

    public void SetState(StateData data, bool isGood = false)
    {
        if(isGood == true)
        {
            // A good state also tells a tutorial manager, if one exists, that a power-up was
            // picked.
            SingletonSemiGod<TutorialManager>.Instance?.PickedPowerUp();
        }

        if (isGood)
        {
            goodState.Start(data);
        }
        else
        {
            badState.Start(data);
        }
    }

    #endregion

    #region Health

    /// <summary>
    /// Damage above the remaining health clamps it to 0 and starts death.
    /// </summary>
    public void Hurt(float damage)
    {
        // God mode skips the VFX, animation and sound as well as the health loss.
        if (godMode) return;

        hurtVFX.Play();

        if (doDamageBounceAnimation)
        {
            animator.SetTrigger("Damage Bounce");
        }

        // Example: health 10 and damage 25 give -15, which is clamped to 0 below before Die is
        // called.
        health -= damage;
        AudioManager._damage = true;

        if (health <= 0.0f)
        {
            health = 0.0f;
            Die();
        }

        
    }

    public void Heal(float amount)
    {
        // Not silent, so the heal VFX plays.
        Heal(amount, false);
    }

    public void HealWithVFX(float amount)
    {
        // Passes false like Heal(float), so both overloads play the VFX.
        Heal(amount, false);
    }

    public void Heal(float amount, bool healSIlently)
    {
        if (!healSIlently)
        {
            healVFX.Play();
        }

        health += amount;

        // Example: 90 plus 20 with maxHealth 100 ends at 100.
        if (health > maxHealth)
        {
            health = maxHealth;
        }
    }

    #endregion

    #region Death

    public void Die()
    {
        // No death while a tutorial manager exists, where the player stays alive, nor a second one.
        if (SingletonSemiGod<TutorialManager>.Instance || !isAlive) return;

        // Cleared first, so repeated calls, such as a further Hurt at 0 health, return early
        // above.
        isAlive = false;

        StartCoroutine(DieRoutine());
        AudioManager._gameOver = true;

    }

    IEnumerator DieRoutine()
    {
        animator.SetBool("Dead", true);

        // Turns off this object's FloatingV2 component before the sinking motion.
        GetComponent<FloatingV2>().enabled = false;

        foreach(Donut donut in donutStages)
        {
            donut.obj.SetActive(false);
        }

        float passedTime = 0.0f;
        // Uses <=, so the loop runs until the elapsed time passes deathDuration; with 1 s and
        // drowSpeed 1 the donut moves about one unit left.
        while(passedTime <= deathDuration)
        {
            passedTime += Time.deltaTime;

            transform.position += Vector3.left * drowSpeed * Time.deltaTime;

            yield return null;
        }

        // Lose is called once, after the motion ends.
        gm.Lose();
    }

    #endregion

    #region Immortality

    public void SetImmortalDonut()
    {
        int count = 0;

        // Swaps the material on the first MeshRenderer under each mesh; donutStages[count] is the
        // same element as donut.
        defaultDonutMesh.GetComponentInChildren<MeshRenderer>().material = defaultDonutImmortalMaterial;

        foreach(Donut donut in donutStages)
        {
            donut.obj.GetComponentInChildren<MeshRenderer>().material = donutStages[count].immortalDonutMaterial;

            count++;
        }

        
    }

    public void RemoveImmortalDonut()
    {
        int count = 0;

        // Restores each stage's default material, reversing SetImmortalDonut.
        defaultDonutMesh.GetComponentInChildren<MeshRenderer>().material = defatulDonutDefaultMaterial;

        foreach (Donut donut in donutStages)
        {
            donut.obj.GetComponentInChildren<MeshRenderer>().material = donutStages[count].defaultDonutMaterial;

            count++;
        }
    }

    #endregion

    #region Collisions

    private void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.CompareTag("Power-Up"))
        {
            if (doPowerUPAnimation)
            {
                animator.SetTrigger("PowerUP");
            }

            // The pickup must carry a StateSetter; the pickup is destroyed right after its state
            // is applied.
            StateSetter stateSetter = collision.gameObject.GetComponent<StateSetter>();
            stateSetter.SetState();

            Destroy(collision.gameObject);
        }
    }

    #endregion


    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        // Draws the allowed swipe band, 2 * swipeRange deep along z and centred on the rest point.
        Gizmos.DrawWireCube(new Vector3(transform.position.x, transform.position.y, 0.0f), new Vector3(1.0f, 0.0f, swipeRange * 2));
    }

}
