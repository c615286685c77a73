/*
 * Forwards the SAM spawn call, with its health and spawn data, to the inherited onSpawn.
 */
using UnityEngine;

public class SAMScript : EnemyScript {

	public void onSAMSpawn(float pHealth, SPData data){
		onSpawn(pHealth, data);
	}
}
