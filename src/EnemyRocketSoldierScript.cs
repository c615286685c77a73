/*
 * The rocket soldier enemy; its spawn entry simply calls onSpawn.
 */
using UnityEngine;

public class EnemyRocketSoldierScript : EnemyScript {

	public void onRocketSoldierSpawn(float pHealth, SPData data){
		onSpawn(pHealth, data);
	}
}
