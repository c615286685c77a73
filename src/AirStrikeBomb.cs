/*
 * A bomb that falls along its own tilted down axis to height groundY over the given seconds. On
 * arrival it turns on its explosion and, one second later, calls Recycle.
 */
using UnityEngine;
using System.Collections;

public class AirStrikeBomb : MonoBehaviour {

	const float EXPLOSION_TIME = 1f;

	public GameObject explosion;
	public float groundY = 0f;

	void OnEnable(){
		explosion.SetActive(false);
	}

	public void dropBomb(float seconds){
		// Falls along its own tilted down axis to the ground.
		Vector3 up = transform.rotation * Vector3.up;
		// This solves for the point on the down axis where y equals groundY. For example, y 15
		// with up.y 1 moves 15 units.
		Vector3 ground = transform.position - up * ((transform.position.y - groundY) / up.y);
		LeanTween.move(gameObject, ground, seconds).setOnComplete(onGroundReached);
	}

	void onGroundReached(){
		explosion.SetActive(true);
		StartCoroutine("recycleSelf");
	}

	IEnumerator recycleSelf(){
		yield return new WaitForSeconds(EXPLOSION_TIME);
		this.Recycle();
	}
}
