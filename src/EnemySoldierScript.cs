/*
 * The soldier enemy; its spawn entry hands health and spot to onSpawn.
 */
using UnityEngine;

public class EnemySoldierScript : EnemyScript {

	public void onSoldierSpawn(float pHealth, SPData data){
		onSpawn(pHealth, data);
	}
}
