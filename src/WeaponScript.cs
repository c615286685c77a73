/*
 * Drives an enemy unit's gunfire. startFiring turns the unit to the player and restarts one fire
 * loop, which every fireRate seconds waits on Methods._sync, triggers the unit's shot and damages
 * the player.
 */
using UnityEngine;
using System.Collections;

public class WeaponScript : MonoBehaviour {

	public float fireRate = 1f;
	public float damage = 1f;

	EnemyScript unit;
	PlayerScript player;

	void Awake(){
		unit = GetComponent<EnemyScript>();
	}

	public void startFiring(){
		if(player == null)
			player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
		unit.lookAtPlayer();
		// Stopping first keeps repeated calls from stacking loops.
		StopCoroutine("fire");
		StartCoroutine("fire");
	}

	public void stopFiring(){
		StopCoroutine("fire");
	}

	IEnumerator fire(){
		while(true){
			yield return new WaitForSeconds(fireRate);
			yield return Methods._sync(this);
			unit.OnGunFired();
			player.setDamage(damage);
		}
	}
}
