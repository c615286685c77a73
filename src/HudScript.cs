/*
 * Runs the in-game HUD: it shows level, enemy count, coins and cash, spends a power pool on
 * shield, air strike and laser missile, and sells health and power refills for coins. It also
 * swaps the HUD, pause, store and result panels. Events from the player, air strike, enemies,
 * store and spawn manager are subscribed in OnEnable and removed in OnDisable. currentPower starts
 * at the stored capacity in Start and is drawn as the power bar's X scale. The three power costs
 * stay 0 until updateHUD runs setPowerValues.
 */
using UnityEngine;
using System.Collections;
using System;

public class HudScript : MonoBehaviour {

	public tk2dCamera hudCamera;
	public PlayerScript player;
	public AirStrikeScript airstrike;
	public PowerLaserMissile mine;
	public GameObject distaceShot;
	public GameObject headShot;
	public TextMesh txtCash;
	public TextMesh txtCoin;
	public TextMesh txtLvl;
	public TextMesh txtEnemyCount;
	public GameObject HealthBar;
	public GameObject PowerBar;
	public LevelCompleteFailScript levelFailComplete;
	public NewStoreScript store;

	public GameObject hudItems;
	public GameObject gameItems;
	public GameObject aim;

	public GameObject TutorialPanel;
	public GameObject pausePanel;

	/// <summary>
	/// Set when a shield or air strike is launched and cleared by the OnShieldDisaled and
	/// OnAirstrikeComplete handlers, so neither can be launched again while active.
	/// </summary>
	private bool isShieldOn;
	private bool isAirstrikeOn;
	/// <summary>
	/// Spendable power, kept between 0 and PreferenceManager.getPlayePower(): a spend first checks
	/// the cost, and a refill sets it to capacity rather than adding.
	/// </summary>
	private float currentPower;
	private int pAirstrikePower;
	private int pMinesPower;
	private int pInvulPower;

	public AudioSource plusBtnSound;
	public AudioSource airstrikeLaunchSound;
	public AudioSource minePlotSound;
	public AudioSource shieldSound;

	public GameObject gunReloadDialog;

	public GameObject crossHair;

	public GameObject sharkBite;
	private bool isSharkMarkActive;

	public GameObject zoomScope;

	public GameObject newUnityScreen;
	public TextMesh newUnitName;

	public GameObject totalUnityScreen;
	public TextMesh totalUnitCount;

	public static event Action OnShieldPressed;
	public static event Action OnMissilePressed;
	public static event Action OnRefillBtnPressed;

	/// <summary>
	/// Static events keep a reference to this instance, so every += here has a matching -= in
	/// OnDisable.
	/// </summary>
	void OnEnable(){
		PlayerScript.OnShieldDisaled+= onShieldDisabled;
		PlayerScript.OnGameOver+=gameOver;
		AirStrikeScript.OnAirstrikeComplete += OnAirStrikeComplete;
		EnemyScript.OnEnemyKilled += OnEnemyKilled;
		NewStoreScript.OnStorePlayPressed += onStoreClosed;
		EnemySpawnManager.OnLevelCompleted += lvlComplete;
	}

	void OnDisable(){
		PlayerScript.OnShieldDisaled-= onShieldDisabled;
		PlayerScript.OnGameOver-=gameOver;
		AirStrikeScript.OnAirstrikeComplete -= OnAirStrikeComplete;
		EnemyScript.OnEnemyKilled -= OnEnemyKilled;
		NewStoreScript.OnStorePlayPressed -= onStoreClosed;
		EnemySpawnManager.OnLevelCompleted -= lvlComplete;
	}
	// Use this for initialization
	void Start () {
		AdManager.showChartBoost();
		// Fills currentPower to the stored capacity for the start of the level.
		updatePowerCapacity();
	}

	void setCurrentSceneValue(){
		Constants.Current_Scene = Constants.Android_Scene.GAMEPLAY;
	}

	/// <summary>
	/// Raised through NewStoreScript.OnStorePlayPressed; it re-reads player stats and power
	/// capacity so store purchases take effect, and the power pool comes back full.
	/// </summary>
	public void onStoreClosed(){
		Methods.resumeGame();
		Constants.Current_Scene = Constants.Android_Scene.GAMEPLAY;
		resetPowers();
		player.updatePlayerDetails();
		aim.SetActive(true);
		crossHair.SetActive(true);
		updatePowerCapacity();
		player.controlScript.isMovementDisabled = false;
	}
	public void startSpawning(){
		player.spawnManager.startSpawning();
	}

	public void showHud(){
		player.onShowHud();
	}
	/// <summary>
	/// SendMessage dispatches by name with the default RequireReceiver option, so Unity logs an
	/// error if the control script has no ToggleZoom method.
	/// </summary>
	void ZoomButtonPressed(){
		player.controlScript.SendMessage("ToggleZoom");
	}
	/// <summary>
	/// Refreshes every label from PreferenceManager and LMC and recomputes power costs; it leaves
	/// currentPower and both bars alone.
	/// </summary>
	public void updateHUD(){
		UpdateEnemyCount();
		Methods.UpdateText(txtLvl, "Level:"+PreferenceManager.getLevelNumber());
		UpdateCoin();
		UpdateCash();
		setPowerValues();

	}



	void updatePowerCapacity(){
		currentPower = PreferenceManager.getPlayePower();
		updatePowerBar();
	}

	public void OnPausePressed(){
		Methods.pauseGame();
	}

	public void OnResumePressed(){
		Methods.resumeGame();
	}

	public void disablePowerButtons(int[] ids){
		for(int i = 0; i<ids.Length;i++){
		}
	}
	/// <summary>
	/// Example: with currentPower 100 and a cost of 33, the shield turns on and currentPower drops
	/// to 67, giving a bar scale of 0.67 at capacity 100.
	/// </summary>
	public void OnInvulPressed(){
		if(currentPower >= pInvulPower && !isShieldOn){
			currentPower -= pInvulPower;
			updatePowerBar();
			player.enableShield();
			isShieldOn = true;
			Methods.playSound(shieldSound);
			if(!PreferenceManager.getGameTutorialShowin() && OnShieldPressed!=null){
				OnShieldPressed();
			}
		}
	}

	public void OnAirStrikePressed(){
		// isAirstrikeOn stays true until OnAirstrikeComplete or resetPowers clears it.
		if(currentPower >= pAirstrikePower && !isAirstrikeOn){
			currentPower -= pAirstrikePower;
			updatePowerBar();
			airstrike.launchStrike();
			isAirstrikeOn = true;
			Methods.playSound(airstrikeLaunchSound);
		}		
	}

	public void OnLaserMissilePressed(){
		// This power has no in-flight flag; it only needs at least one enemy left.
		if(currentPower >= pMinesPower && LMC.g_enemyUnitsRemaining>0){
			currentPower -= pMinesPower;
			updatePowerBar();
			int laserLevel = PreferenceManager.getLaserLevel();
			// Damage is 100 plus 5 per laser level, e.g. level 4 gives 120. It is written to the
			// shared Constants value before fireMissile is called.
			Constants.LASER_DAMAGE = 100 + laserLevel * 5;
			mine.fireMissile();

			Methods.playSound(minePlotSound);
			if(!PreferenceManager.getGameTutorialShowin()  && OnMissilePressed!=null){
				OnMissilePressed();
			}
		}		
	}

	public void On3(){
		
	}

	public void OnHealthBtnPressed(){
		// Coins are charged only if the player can pay and is below maximum health; health is then
		// set to the maximum, so the bar is drawn at full height.
		if(PreferenceManager.getPlayerCoins()>=STATCONSTANTS.HEALTH_REFILL_PRICE && player.getHealth()<PreferenceManager.getPlayeHealth() )
		{
			PreferenceManager.decrementPlayerCoins(STATCONSTANTS.HEALTH_REFILL_PRICE);
			player.setHealth(PreferenceManager.getPlayeHealth());
			updateHealthBar(PreferenceManager.getPlayeHealth());
			UpdateCoin();
			Methods.playSound(plusBtnSound);
		}
	}

	public void OnPowerUpBtnPressed(){
		Debug.Log("Pressed");
		// A refill is refused when power is already full, so no coins are charged for nothing.
		if(PreferenceManager.getPlayerCoins() >= STATCONSTANTS.POWER_REFILL_PRICE && currentPower < PreferenceManager.getPlayePower() )
		{
			currentPower = PreferenceManager.getPlayePower();
			PreferenceManager.decrementPlayerCoins(STATCONSTANTS.POWER_REFILL_PRICE);
			updatePowerBar();
			UpdateCoin();
			Methods.playSound(plusBtnSound);
			if(!PreferenceManager.getGameTutorialShowin()  && OnRefillBtnPressed!=null){
				OnRefillBtnPressed();
			}
		}
	}

	void OnEnemyKilled(){
		UpdateEnemyCount();
	}

	private void UpdateEnemyCount(){
		Methods.UpdateText(txtEnemyCount,LMC.g_enemyUnitsRemaining.ToString());
	}

	void UpdateCoin(){
		Methods.UpdateText(txtCoin, PreferenceManager.getPlayerCoins().ToString());
	}
	void UpdateCash(){
		Methods.UpdateText(txtCash, PreferenceManager.getPlayerCash().ToString());
	}
	
	void OnAirStrikeComplete(){
		isAirstrikeOn = false;
	}
	void onShieldDisabled(){
		isShieldOn = false;
	}
	/// <summary>
	/// The bar width is currentPower divided by capacity, e.g. 67 of 100 gives 0.67; capacity must
	/// be nonzero for a finite scale.
	/// </summary>
	void updatePowerBar(){
		Debug.Log("CurrentPower"+currentPower);
		PowerBar.transform.localScale = new Vector3(currentPower/PreferenceManager.getPlayePower(),1,1);
	}

	/// <summary>
	/// The health bar shrinks vertically: 50 of 200 health gives a Y scale of 0.25.
	/// </summary>
	public void updateHealthBar(float currentHealth){
		HealthBar.transform.localScale = new Vector3(1,currentHealth/PreferenceManager.getPlayeHealth(),1);
	}

	/// <summary>
	/// Each cost is 99 above level 12, 66 above level 6, else 33.
	/// </summary>
	void setPowerValues(){
		// The tests are strict, so a level equal to LV_POWER_ADVANCED takes the intermediate cost,
		// and one equal to LV_POWER_INTERMEDIATE takes the primary cost.
		if(PreferenceManager.getAirStrikeLevel() > STATCONSTANTS.LV_POWER_ADVANCED)
			pAirstrikePower = STATCONSTANTS.ADVANCED_POWER;
		else if (PreferenceManager.getAirStrikeLevel() > STATCONSTANTS.LV_POWER_INTERMEDIATE)
			pAirstrikePower = STATCONSTANTS.INTERMEDIATE_POWER;
		else
			pAirstrikePower = STATCONSTANTS.PRIMARY_POWER;
		if(PreferenceManager.getInvisiabilityLevel() > STATCONSTANTS.LV_POWER_ADVANCED)
			pInvulPower = STATCONSTANTS.ADVANCED_POWER;
		else if (PreferenceManager.getInvisiabilityLevel() > STATCONSTANTS.LV_POWER_INTERMEDIATE)
			pInvulPower = STATCONSTANTS.INTERMEDIATE_POWER;
		else
			pInvulPower = STATCONSTANTS.PRIMARY_POWER;
		if(PreferenceManager.getMinesLevel() > STATCONSTANTS.LV_POWER_ADVANCED)
			pMinesPower = STATCONSTANTS.ADVANCED_POWER;
		else if (PreferenceManager.getMinesLevel() > STATCONSTANTS.LV_POWER_INTERMEDIATE)
			pMinesPower = STATCONSTANTS.INTERMEDIATE_POWER;
		else
			pMinesPower = STATCONSTANTS.PRIMARY_POWER;
	}

	/// <summary>
	/// Only the air strike flag is cleared; the shield flag waits for OnShieldDisaled.
	/// </summary>
	public void resetPowers(){
		isAirstrikeOn = false;
	}

	public void onNewUnitSpawn(){
			// The name is copied now, but the dialog appears and the game pauses three seconds
			// later.
			newUnitName.text = Constants.NEW_UNIT_NAME;
			// The coroutine is started by its string name, so renaming showNewUnitDialogue would
			// stop this call without a compile error.
			StartCoroutine("showNewUnitDialogue");
	}

	IEnumerator showNewUnitDialogue(){
			yield return new WaitForSeconds(3f);
		newUnityScreen.SetActive(true);
		Methods.pauseGame();
	}

	void onNewUnityContinue(){
		newUnityScreen.SetActive(false);
		Methods.resumeGame();
	}

	public void showTotalUnitsDialogue(){
		totalUnitCount.text = LMC.g_enemyUnitsRemaining.ToString();
		totalUnityScreen.SetActive(true);
		Methods.pauseGame();
	}

	void onTotalUnityContinue(){
		totalUnityScreen.SetActive(false);
		Methods.resumeGame();
	}

	/// <summary>
	/// Differs from lvlComplete only in setting Constants.isGameOver to true, which is the one
	/// value telling the two outcomes apart before the shared levelFailComplete panel is shown.
	/// </summary>
	void gameOver(){
		player.hitSprite.gameObject.SetActive(false);
		Constants.isGameOver = true;
		hudItems.SetActive(false);
		gameItems.SetActive(false);
		aim.SetActive(false);
		crossHair.SetActive(false);
		Methods.stopSound(player.copterSound);
		levelFailComplete.gameObject.SetActive(true);

	}

	public void lvlComplete(){
		player.hitSprite.gameObject.SetActive(false);
		Constants.isGameOver = false;
		hudItems.SetActive(false);
		gameItems.SetActive(false);
		aim.SetActive(false);
		crossHair.SetActive(false);
		Methods.stopSound(player.copterSound);
		levelFailComplete.gameObject.SetActive(true);

	}

	/// <summary>
	/// Restores only aim and crosshair; hudItems and gameItems stay hidden.
	/// </summary>
	public void disableLvlComplete(){
		levelFailComplete.gameObject.SetActive(false);
		aim.SetActive(true);
		crossHair.SetActive(true);
	}

	/// <summary>
	/// onStoreClosed later turns aim and crosshair back on and sets the scene back to GAMEPLAY.
	/// </summary>
	public void showStore(){

		Constants.StoreFromMenu = false;
		Constants.Current_Scene = Constants.Android_Scene.STORE;
		aim.SetActive(false);
		crossHair.SetActive(false);
		store.gameObject.SetActive(true);
	}

	public void ShowDistanceShot(){

	}

	public void ShowHeadShot(){
		headShot.SetActive(true);
		// The label grows to 1.5 over 0.4 seconds, then onHeadTextShowComplete hides it.
		LeanTween.scale(headShot,new Vector2(1.5f,1.5f),0.4f).setOnComplete(onHeadTextShowComplete);
		// The count is raised before it is read, so each achievement unlocks on the shot that
		// makes the count exactly 1, 5, 10 or 50; counts in between unlock nothing.
		PreferenceManager.upgradeHeadShots(1);
		int count = PreferenceManager.getHeadShots();
		switch(count){
		case 1:
			PlayServicesManager.UnlockAchievement("YOUR_ACHIEVEMENT_ID_HEADSHOT_1");
			
			break;
		case 5:
			PlayServicesManager.UnlockAchievement("YOUR_ACHIEVEMENT_ID_HEADSHOT_5");
			
			break;
		case 10:
			PlayServicesManager.UnlockAchievement("YOUR_ACHIEVEMENT_ID_HEADSHOT_10");
			
			break;
		case 50:
			PlayServicesManager.UnlockAchievement("YOUR_ACHIEVEMENT_ID_HEADSHOT_50");
			
			break;
		}
	}
	
	void onDistanceTextShowComplete(){
		LeanTween.scale(distaceShot,new Vector2(1,1),0.4f);
		distaceShot.SetActive(false);
	}
	
	void onHeadTextShowComplete(){
		// Scaling back to 1 lets the next ShowHeadShot grow the label from 1 to 1.5 again.
		LeanTween.scale(headShot,new Vector2(1,1),0.4f);
		headShot.SetActive(false);
	}

	//PausePanel events
	public void onBackPause(){
		// Each step here is undone by onPauseNo; health bars are hidden by disabling the enemies'
		// HealthScript components.
		enemyhealthBarsVisible(false);
		aim.SetActive(false);
		crossHair.SetActive(false);
		Methods.pauseGame();
		hudItems.SetActive(false);
		gameItems.SetActive(false);
		pausePanel.SetActive(true);
		player.hitSprite.gameObject.SetActive(false);

	}

	public void onPauseYes(){
		// Resumes before loading the Menus scene, undoing the pauseGame from onBackPause.
		Methods.resumeGame();
		Application.LoadLevel("Menus");

	}

	public void onPauseNo(){
		enemyhealthBarsVisible (true);
		if(isSharkMarkActive){
			isSharkMarkActive = false;
			sharkBite.SetActive(true);
		}
		aim.SetActive(true);
		crossHair.SetActive(true);
		Methods.resumeGame();
		disableEnableHudCamera();
		// HUD and game items come back only when the store is closed and Constants.isIntro is
		// false; otherwise they stay hidden.
		if(!store.gameObject.activeSelf && !Constants.isIntro){
			hudItems.SetActive(true);
			gameItems.SetActive(true);
		}

		pausePanel.SetActive(false);
	}

	public void disableEnableHudCamera() {
		hudCamera.enabled = false;
		hudCamera.enabled = true;
		// Adds the HUDLayer bit to the culling mask, e.g. layer 8 gives mask |= 256. If no such
		// layer exists, NameToLayer returns -1 and 1 << -1 sets bit 31.
		hudCamera.camera.cullingMask |= 1 << LayerMask.NameToLayer("HUDLayer");
	}
	public void enemyhealthBarsVisible(bool flag )
	{
		// FindGameObjectsWithTag returns only active objects, so enemies that are inactive now
		// keep their HealthScript state. Tagged objects without a HealthScript are skipped.
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
		for(int i=0;i<enemies.Length;i++) {
			HealthScript healthScript = enemies[i].GetComponent<HealthScript>();
			if (healthScript != null) {
				healthScript.enabled = flag;
			}	
		}
	}
}
