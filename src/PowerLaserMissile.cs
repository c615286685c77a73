/*
 * Flies the missile from its start spot to an enemy-tagged object over flightTime. It then shows
 * the explosion for EXPLOSION_TIME seconds, moving it onto that target each frame.
 */
using UnityEngine;
using System.Collections;

public class PowerLaserMissile : MonoBehaviour {

	const float EXPLOSION_TIME = 0.5f;

	public GameObject explosion;
	public float flightTime = 1f;

	GameObject target;
	Vector3 startPosition;

	void Awake(){
		startPosition = transform.localPosition;
		explosion.SetActive(false);
	}

	public void fireMissile(){
		target = GameObject.FindGameObjectWithTag("enemy");
		if(target == null){
			// With no enemy found, it schedules itself again through Invoke and returns, so it
			// keeps retrying until one exists.
			Invoke("fireMissile", 0);
			return;
		}
		// Going back to the spot saved in Awake makes each launch start from the same local
		// position.
		transform.localPosition = startPosition;
		LeanTween.move(gameObject, target.transform.position, flightTime).setOnComplete(onTargetReached);
	}

	void onTargetReached(){
		transform.position = target.transform.position;
		explosion.SetActive(true);
		StartCoroutine("hideExplosion");
	}

	IEnumerator hideExplosion(){
		for(float t = 0; t < EXPLOSION_TIME; t += Time.deltaTime){
			transform.position = target.transform.position;
			yield return null;
		}
		explosion.SetActive(false);
	}
}
