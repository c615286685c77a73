/*
 * Holds the player's health, loaded from saved prefs in Awake, and applies hits unless the shield
 * is on or health is already 0; each hit flashes hitSprite for 0.2 seconds. The end of the shield
 * and game over are reported through static events.
 */
using UnityEngine;
using System;
using System.Collections;

public class PlayerScript : MonoBehaviour {

	const float HIT_SHOW_TIME = 0.2f;
	const float SHIELD_BASE_TIME = 5f;

	public static event Action OnShieldDisaled;
	public static event Action OnGameOver;

	public MouseLook controlScript;
	public EnemySpawnManager spawnManager;
	public tk2dSprite hitSprite;
	public AudioSource copterSound;

	private float health;
	private bool isShieldOn;

	void Awake(){
		health = PreferenceManager.getPlayeHealth();
	}

	public float getHealth(){
		return health;
	}

	public void setHealth(float pHealth){
		health = pHealth;
		Methods.getHud().updateHealthBar(health);
	}

	public void setDamage(float damage){
		if(isShieldOn || isPlayerDead())
			return;
		// Health is clamped at 0, so the killing hit leaves isPlayerDead true and later hits
		// return early; OnGameOver therefore fires only once.
		setHealth(Mathf.Max(0, health - damage));
		hitSprite.gameObject.SetActive(true);
		StartCoroutine("hideHitSprite");
		if(isPlayerDead() && OnGameOver != null)
			OnGameOver();
	}

	IEnumerator hideHitSprite(){
		yield return new WaitForSeconds(HIT_SHOW_TIME);
		hitSprite.gameObject.SetActive(false);
	}

	public bool isPlayerDead(){
		return health <= 0;
	}

	public void enableShield(){
		isShieldOn = true;
		// Stopping first means a second pickup restarts the full timer, rather than letting the
		// first timer drop the shield early.
		StopCoroutine("shieldRoutine");
		StartCoroutine("shieldRoutine");
	}

	IEnumerator shieldRoutine(){
		// An invisibility level of 3 gives 5 + 3 = 8 seconds.
		yield return new WaitForSeconds(SHIELD_BASE_TIME + PreferenceManager.getInvisiabilityLevel());
		isShieldOn = false;
		if(OnShieldDisaled != null)
			OnShieldDisaled();
	}

	public void onShowHud(){
		HudScript hud = Methods.getHud();
		hud.hudItems.SetActive(true);
		hud.gameItems.SetActive(true);
		hud.aim.SetActive(true);
		hud.crossHair.SetActive(true);
		controlScript.enableFireControl();
		hud.updateHUD();
	}

	public void updatePlayerDetails(){
		setHealth(PreferenceManager.getPlayeHealth());
		controlScript.updateGunAndRate();
	}
}
