/*
 * Tank variant of EnemyScript: onTankSpawn runs the base spawn, hides the wreck, shows the intact
 * model, and shows a new-unit notice on the HUD for the first tank. Each shot plays a sound and
 * animates a barrel squash and a backward recoil. Death counts the kill for analytics and stored
 * stats, runs the base death steps, swaps to the wreck and checks tank achievements.
 */
using UnityEngine;

public class EnemyTankScript : EnemyScript 
{
	const float animZ = 1f;
	const float speed = 200.0f;
	
	public GameObject tankBarrel;
	public GameObject BlastTank;
	public GameObject TankModel;
	Vector3 barrelBaseScale;
	Vector3 basePosition;

	public AudioSource fireSound;
	public AudioSource explosionSound;

	public ParticleSystem particlesTank;

	public void onTankSpawn(float pHealth,SPData data)
	{
		onSpawn (pHealth, data);
		Methods.playParticles (particlesTank,false);
		BlastTank.SetActive (false);
		TankModel.SetActive (true);
		// The flag is set on the first tank spawn, so later spawns skip the notice.
		if(!PreferenceManager.IsEnemyTank)
		{
			PreferenceManager.IsEnemyTank = true;
			Debug.Log ("For 1st Time"+this.gameObject.name);
			HudScript hud=Methods.getHud();
			Constants.NEW_UNIT_NAME = "Tank";
			hud.onNewUnitSpawn ();
		}
	}
	public override void OnGunFired ()
	{
		base.OnGunFired ();
		Methods.playSound (fireSound);
		barrelBaseScale = tankBarrel.transform.localScale;
		basePosition = this.transform.localPosition;
		// The barrel is doubled in x, halved in y and given z of animZ (1), then tweens back to
		// its saved scale in 0.3 s.
		tankBarrel.transform.localScale = new Vector3 (barrelBaseScale.x * 2,barrelBaseScale.y/2,animZ);
		// Kicks the tank 0.5 back along its facing on the carrier it rides, then the tween returns it in animZ seconds.
		this.transform.localPosition = basePosition - this.transform.forward * 0.5f;
		LeanTween.scale (tankBarrel, barrelBaseScale, 0.3f);
		LeanTween.moveLocal (this.transform.gameObject, basePosition, animZ);
	}
	
	public override void OnStartingFire()
	{
	}

	public override void playDeathAnimation()
	{
		Constants.killCountTank++;
		// The event name joins the level and the running tank count; e.g. level 3 and count 2 give
		// Level3:TanksKilled2.
		GA.API.Design.NewEvent ("Level" + PreferenceManager.getLevelNumber ().ToString() + ":TanksKilled" + Constants.killCountTank.ToString());
		base.playDeathAnimation ();
		Methods.playSound (explosionSound);
		Methods.playSound (vehicleMoveSound);
		Constants.killBonus += Methods.getRandomNumber(STATCONSTANTS.BONUS_TANK_MIN,STATCONSTANTS.BONUS_TANK_MAX);
		Methods.playParticles (particlesTank,true);
		BlastTank.SetActive (true);
		TankModel.SetActive (false);
		PreferenceManager.IncTankKills ();
		tankAchievements ();

	}
	/// <summary>
	/// Unlocks only when the stored tank kill total is exactly 1, 5, 10 or 50.
	/// </summary>
	void tankAchievements()
	{
		int tankKills = PreferenceManager.GetTankKills ();
		switch (tankKills) 
		{
		case 1:
			PlayServicesManager.UnlockAchievement ("YOUR_ACHIEVEMENT_ID_TANK_FIRST_KILL");
			break;
		case 5:
			PlayServicesManager.UnlockAchievement ("YOUR_ACHIEVEMENT_ID_TANK_5_KILLS");
			break;
		case 10:
			PlayServicesManager.UnlockAchievement ("YOUR_ACHIEVEMENT_ID_TANK_10_KILLS");
			break;
		case 50:
			PlayServicesManager.UnlockAchievement ("YOUR_ACHIEVEMENT_ID_TANK_50_KILLS");
			break;
		}
	
	}
}
