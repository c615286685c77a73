/*
 * Builds the fire-effect pool in Awake and publishes itself as the static Instance; getFireEffect
 * spawns a pooled copy at a given position.
 */
using UnityEngine;

public class PoolHandler : MonoBehaviour {

	public static PoolHandler Instance;
	public FireEffectParticleScript fireEffectPrefab;

	void Awake(){
		Instance = this;
		fireEffectPrefab.CreatePool();
	}

	public FireEffectParticleScript getFireEffect(Vector3 position){
		return fireEffectPrefab.Spawn(position);
	}
}
