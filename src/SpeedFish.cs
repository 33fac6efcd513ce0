using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class SpeedFish : MonoBehaviour
{
    [Header("Buff parameters")]
    [Tooltip("Valore del moltiplicatore di velocità dato ai pesci")]
    [SerializeField] float buffRadius = 3;
    [Tooltip("Valore del moltiplicatore di velocità dato ai pesci")]
    [SerializeField] float buffMultiplier = 0.1f;

    List<Fish> buffedFishes = new List<Fish>();

    private void Update(){
		
		// Buffs are applied when a fish enters the radius and removed when it leaves, so each fish
		// gets this buff once at most.
		Collider[] colliders = Physics.OverlapSphere(transform.position, buffRadius);
		
		//Per non far avvantaggiare i pesci che stanno entrando in range
		List<Fish> buffedFishesThisFrame = new List<Fish>();
		
		//Controlliamo tutti i collider nel raggio
		for(int i = 0; i < colliders.Length; i++){
			
			//Prendiamo il componente fish
			Fish fish = colliders[i].GetComponent<Fish>();
			
			//Controlliamo che ci sia veramente il componente fish e far in modo che questo pesce non luci se stesso
			if(fish != null && fish != this.GetComponent<Fish>())
            {
				//Se il pesce è già nella lista, questo significa che ha già il buff e che non dev'essere fatto accadere una seconda volta
				if(buffedFishes.Contains(fish)){
					// Tracks fish still in range this frame; any buffed fish missing from this
					// list has left and loses its buff.
					buffedFishesThisFrame.Add(fish);
				}
				else{
					fish.AddSpeedBuff(buffMultiplier);
					buffedFishes.Add(fish);
					buffedFishesThisFrame.Add(fish);
				}
			}
			
		}
		
		for(int i = buffedFishes.Count - 1; i >= 0; i--){
			if(buffedFishesThisFrame.Contains(buffedFishes[i]) == false){
				buffedFishes[i].RemoveSpeedBuff(buffMultiplier);
				buffedFishes.Remove(buffedFishes[i]);
			}
		}
		
	}
	
	/// <summary>
	/// Buffs still held are given back when this fish is destroyed, so neighbours do not keep the
	/// speed.
	/// </summary>
	void OnDestroy(){
		for(int i = 0; i < buffedFishes.Count; i++){
			buffedFishes[i].RemoveSpeedBuff(buffMultiplier);
		}
	}
	
	private void OnDrawGizmos(){
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, buffRadius);
	}
}
