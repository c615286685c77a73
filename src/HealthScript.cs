/*
 * Shows its bar while enabled and hides it while disabled. setHealth scales the bar's x to the
 * fraction, clamped to 0..1.
 */
using UnityEngine;

public class HealthScript : MonoBehaviour {

	public GameObject bar;

	void OnEnable(){
		bar.SetActive(true);
	}

	void OnDisable(){
		bar.SetActive(false);
	}

	public void setHealth(float fraction){
		bar.transform.localScale = new Vector3(Mathf.Clamp01(fraction), 1, 1);
	}
}
