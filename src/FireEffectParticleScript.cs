/*
 * A fire effect. fire turns it to the given angles and calls Recycle after 0.1 seconds.
 */
using UnityEngine;
using System.Collections;

public class FireEffectParticleScript : MonoBehaviour {

	const float SHOW_TIME = 0.1f;

	public void fire(Vector3 euler, int material){
		transform.eulerAngles = euler;
		StartCoroutine("recycleSelf");
	}

	IEnumerator recycleSelf(){
		yield return new WaitForSeconds(SHOW_TIME);
		this.Recycle();
	}
}
