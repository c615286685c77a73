/*
 * The jeep enemy; its spawn entry hands health and spot to onSpawn.
 */
using UnityEngine;

public class EnemyJeepScript : EnemyScript {

	public void onJeepSpawn(float pHealth, SPData data){
		onSpawn(pHealth, data);
	}
}
