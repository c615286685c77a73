/*
 * The plane enemy; it marks itself a plane, then runs onSpawn.
 */
using UnityEngine;

public class EnemyPlaneScript : EnemyScript {

	public void onPlaneSpawn(float pHealth, SPData data){
		isPlane = true;
		onSpawn(pHealth, data);
	}
}
