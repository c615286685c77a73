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
		Vector3 ground = new Vector3(transform.position.x, groundY, transform.position.z);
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
