/*
 * Abstract base for the enemy fish, moved by its transform rather than by physics. Awake caches
 * renderers, the Animator and the GameManager, and Start aims the fish at the player. Each
 * unpaused frame Update decays and applies the swipe push, then moves the fish toward its
 * destination, which becomes a random registered exit point after it hits the player or when the
 * destination is lost. Subclasses supply Hurt, usually through DefaultHurt, which lowers life and
 * calls Die once life is zero or below. DefaultDie handles drops by death mode, spawns the effect,
 * removes colliders and shrinks the fish before destroying it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

[RequireComponent(typeof(Rigidbody))]
public abstract class Fish : MonoBehaviour
{
    #region parameters
	public float life = 2f;
	public float damage = 10f;
	
	[Header("Movement")]
	public float movementSpeed = 4f;

    [Header("Swipe weakness")]
    public SwipeWeakness swipeWeakness = SwipeWeakness.Medium;
    public enum SwipeWeakness { Null, Low, Medium, High }

    public enum HurtMode { Touch, Swipe, SafeExit }

    [Header("Drops")]
    [Tooltip("Se true il pesce droppa le monete se spostato con lo swipe")]
	[SerializeField] bool dropMoneyWithSwipe = true;
	
    [Tooltip("Se true il pesce droppa le monete se ucciso con il tocco")]
	[SerializeField] bool dropMoneyWithTouch = true;

	/// <summary>
	/// Starts with zero intensity, so there is no push until something assigns a new force.
	/// </summary>
	public PhysicForce swipeForce = new PhysicForce(Vector3.zero, 0f, 0f);

	public struct PhysicForce
	{
        public Vector3 direction;
        public float intensity;
        public float friction;

        public PhysicForce(Vector3 direction, float intensity, float friction)
		{
			// The direction is normalized, so intensity alone sets the push speed in units per
			// second.
			this.direction = direction.normalized;
			this.intensity = intensity;
			this.friction = friction;
		}

        /// <summary>
        /// Lowers intensity by friction per second and clamps it at zero; for example, intensity 6
        /// with friction 4 and deltaTime 0.5 becomes 4.
        /// </summary>
        public void Update()
        {
			if(intensity >= 0f)
            {
				intensity -= friction * Time.deltaTime;
			}
            if(intensity < 0f)
            {
				intensity = 0f;
			}
        }
    }

	protected GameManager gm;
	protected Rigidbody rb;
	
	private MeshRenderer[] mrs;
	private SkinnedMeshRenderer[] smrs;

	private Animator animator;
	
	[Header("Fish parameters")]
	[SerializeField] CardData card;
	
	[Tooltip("Moneta data al giocatore quando il pesce muore")]
	[SerializeField] protected GameObject moneyPrefab;
	
	[HideInInspector]
	public float speedMultiplier;	//This is for speed buff (if there are any fish that speed up other fishes)
	
	[Header("Outline")]
	[SerializeField] string outlineLayer;
	
	/// <summary>
	/// Root layer captured in Awake; when the buffs end, every renderer's GameObject is put back on
	/// this layer, whatever layer it had before.
	/// </summary>
	int defaultLayer;
	
	#endregion
	
	#region Get/Set
	[Header("FX")]
	public GameObject deathEffect;

	protected Transform destination;
	protected Transform exitPoint;
	
	protected bool hittedPlayer = false;
	
	public Transform ExitPoint => exitPoint;
	public bool HittedPlayer => hittedPlayer;
	#endregion
	
	private void Awake()
	{
		rb = GetComponent<Rigidbody>();

		mrs = GetComponentsInChildren<MeshRenderer>();
		smrs = GetComponentsInChildren<SkinnedMeshRenderer>();

		animator = GetComponent<Animator>();

		defaultLayer = this.gameObject.layer;
		
		gm = FindObjectOfType<GameManager>();
		if(!gm) Debug.LogError(this.name + " - FishBaseMovement [Awake]: Game Manager not found in scene.");

		card?.Unlock();
	}
	
	abstract public void Hurt(HurtMode hurtMode, float amount);
	
	protected virtual void Start()
	{

		// Needs gm and its Player to exist by Start, or this throws.
		destination = gm.Player.gameObject.transform;
		transform.LookAt(destination);
	}
	
	virtual protected void Update()
	{
		// Physics velocity is cleared every frame, so motion comes only from the transform changes
		// below.
		rb.velocity *= 0;

		if(!gm.Paused)
		{
			swipeForce.Update();
			Debug.DrawLine(transform.position, transform.position + swipeForce.direction * swipeForce.intensity, Color.green, 0.1f);
			transform.position += swipeForce.direction * swipeForce.intensity * Time.deltaTime; 
			
			if(destination){
				transform.LookAt(destination);
				
				// The trail emits only while at least one speed buff is active.
				if(speedMultiplier > 0f) GetComponent<TrailRenderer>().emitting = true;
				else GetComponent<TrailRenderer>().emitting = false;
				
				float finalSpeed = movementSpeed * speedMultiplier;
				// Speed is GlobalSpeed × movementSpeed plus movementSpeed × speedMultiplier; with
				// 1, 4 and 0.1 that is 4 + 0.4 = 4.4 units per second.
				transform.position += transform.forward * (gm.GlobalSpeed*movementSpeed+finalSpeed) * Time.deltaTime; 
			}
			else{
				// Needs at least one registered FishExitPoint, since the index is picked from 0 to
				// Count - 1.
				destination = FishExitPoint.RegisteredPoints[Random.Range(0, FishExitPoint.Count)];
			}
		}
	}
	
	/// <summary>
	/// Each call adds its multiplier, so buffs from several sources stack.
	/// </summary>
	public void AddSpeedBuff(float multiplier){
		speedMultiplier += multiplier;
		//Set the layer of every renderer's gameobject to the outline one
		foreach(var item in mrs)
		{
			if(item)
			{
				item.gameObject.layer = LayerMask.NameToLayer(outlineLayer);
			}	
		}
		
		foreach(var item in smrs)
		{
			if(item)
			{
				item.gameObject.layer = LayerMask.NameToLayer(outlineLayer);
			}
		}
	}
	 
	
	public void RemoveSpeedBuff(float multiplier){
		// Layers are restored only when the total reaches zero or below, so overlapping buffs keep
		// the outline.
		speedMultiplier -= multiplier;
		//Set back the layer on the "default"
		if(speedMultiplier <= 0f)
		{
			foreach(var item in mrs)
			{
				if(item)
				{
					item.gameObject.layer = defaultLayer;
				}	
			}
			
			foreach(var item in smrs)
			{
				if(item)
				{
					item.gameObject.layer = defaultLayer;
				}
			}
		}	
	}
	
	virtual protected void OnTriggerEnter(Collider collision)
	{
		// hittedPlayer limits each fish to a single hit on the player.
		if (collision.gameObject.CompareTag("Player") && hittedPlayer == false)
        {
			hittedPlayer = true;
			
			if(!gm.Player.godMode)
				gm.Player.Hurt(damage);
			
			destination = FishExitPoint.RegisteredPoints[Random.Range(0, FishExitPoint.Count)];
		}
	}
	
	public void SetExitPoint(Transform newExitPoint)
	{
		exitPoint = newExitPoint;
	}
	
	/// <summary>
	/// Bump plays on every hit, including the one that kills.
	/// </summary>
	protected void DefaultHurt(HurtMode hurtMode, float amount){
		life -= amount;
		animator.SetTrigger("Bump");
		
		if(life <= 0)
		{
			AudioManager._dieFish = true;
			Destroy(animator);
			Die(hurtMode);
		}
	}
	
	protected void DefaultDie(HurtMode deathMode)
	{
		//Check deathMode.
		switch (deathMode)
		{
			//Fish chased over pole exit (Touched the left border pole).
			case HurtMode.SafeExit:
				// Destroy takes effect at the end of the frame, so the effect and shrink steps
				// after the switch still run.
				SingletonSemiGod<TutorialManager>.Instance?.FishDied(this.transform);
				Destroy(gameObject);
			break;

			//Fish got killed with the player's touch attack.
			case HurtMode.Touch:
				if(moneyPrefab && dropMoneyWithTouch) Instantiate(moneyPrefab, transform.position, moneyPrefab.transform.localRotation);
				// Cleared so a later Touch death cannot drop a second coin; the Swipe case does
				// not clear it.
				moneyPrefab = null;
				SingletonSemiGod<TutorialManager>.Instance?.FishKilled(this.transform);
			break;

			//Fish got killed with the player's swipe attack.
			case HurtMode.Swipe:
				if(moneyPrefab && dropMoneyWithSwipe) Instantiate(moneyPrefab, transform.position, moneyPrefab.transform.localRotation);
				SingletonSemiGod<TutorialManager>.Instance?.FishKilled(this.transform);
			break;
		}
		
		
		// deathEffect must be assigned for every fish that can die.
		Instantiate(deathEffect, transform.position, deathEffect.transform.localRotation);
		movementSpeed = 0;
		// Removing the colliders stops the dying fish from being hit or triggering the player
		// again.
		foreach ( var col in GetComponentsInChildren<Collider>()){Destroy(col);}	//Elimina il trigger collider su tutti i children
		
		StartCoroutine(GetSmallerAndDie(0.35f));
	}

	/// <summary>
	/// Scale shrinks by 10% per frame, so the shrinking depends on frame rate; at 60 fps about 22
	/// frames pass in 0.35 s, leaving about 0.1 of the size.
	/// </summary>
	IEnumerator GetSmallerAndDie(float duration){
		movementSpeed = 0;
		swipeWeakness = SwipeWeakness.Null;
		float passedTime = 0f;
		while(passedTime <= duration){
			passedTime += Time.deltaTime;
			transform.localScale *= 0.9f;
			yield return null;
		}
		Destroy(this.gameObject);
	}
	

	/// <summary>
	/// Subclasses override this to add behaviour before or after the default death.
	/// </summary>
	public virtual void Die(HurtMode hurtMode)
	{
		DefaultDie(hurtMode);
	}
}
