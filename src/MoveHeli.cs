/*
 * Flies the heli forward every unpaused frame. onHeliReached waits one frame, then shows the HUD,
 * starts spawning, and either begins the tutorial spawns or shows the total-units dialogue.
 */
using UnityEngine;
using System.Collections;

public class MoveHeli : MonoBehaviour {

	public float movementSpeed = 20f;
	public MouseLook controlScript;

	void Update(){
		if(!Methods.isPaused())
			transform.position += transform.forward * movementSpeed * Time.deltaTime;
	}

	public void ShowGun(){
		controlScript.showGuns();
	}

	public void onHeliReached(){
		StartCoroutine("startLevel");
	}

	IEnumerator startLevel(){
		yield return null;
		HudScript hud = Methods.getHud();
		hud.showHud();
		hud.startSpawning();
		if(!PreferenceManager.getGameTutorialShowin())
			hud.player.spawnManager.onTutorialSpawning();
		else
			hud.showTotalUnitsDialogue();
	}
}
