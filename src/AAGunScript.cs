/*
 * The AA gun enemy; its spawn entry hands health and spot to onSpawn.
 */
using UnityEngine;

public class AAGunScript : EnemyScript {

	public void onAAGunSpawn(float pHealth, SPData data){
		onSpawn(pHealth, data);
	}
}
