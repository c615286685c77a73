/*
 * Moves the Carrier-tagged object forward at speed every frame, but only after startMovement has
 * found it.
 */
using UnityEngine;

public class LevelSwitchHandler : MonoBehaviour {

	public float speed = 20f;
	GameObject carrier;

	public void startMovement(){
		carrier = GameObject.FindGameObjectWithTag("Carrier");
	}

	void Update(){
		if(carrier != null)
			carrier.transform.position += carrier.transform.forward * speed * Time.deltaTime;
	}
}
