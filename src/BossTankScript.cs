using UnityEngine;

public class BossTankScript : EnemyTankScript {

	public void onTankSpawn(float pHealth){
		isBoss = true;
		// The boss comes after the level's count has run out, so it counts as the one unit left.
		LMC.g_enemyUnitsRemaining++;
		onTankSpawn(pHealth, null);
		Methods.getHud().updateHUD();
		weapon.startFiring();
	}

	public override void playDeathAnimation(){
		base.playDeathAnimation();
		Methods.getHud().player.spawnManager.tutorialLevelComplete();
	}
}
