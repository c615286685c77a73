/*
 * When enabled it shows Level Failed if the game is over. Otherwise it shows Level Complete, pays
 * the kill bonus, saves XP, raises the stored level by one and marks the tutorial shown.
 */
using UnityEngine;

public class LevelCompleteFailScript : MonoBehaviour {

	public TextMesh title;

	void OnEnable(){
		Constants.isGameLost = Constants.isGameOver;
		if(Constants.isGameOver){
			title.text = "Level Failed";
			return;
		}
		title.text = "Level Complete";
		// A won level pays its kill bonus and saves its XP.
		PreferenceManager.incrementPlayerCash(Constants.killBonus);
		STATCONSTANTS.calculateAndSaveXp(Constants.totalEnemies, Constants.HeadShots);
		STATCONSTANTS.updateXpLevel();
		PreferenceManager.setLevelNumber(PreferenceManager.getLevelNumber() + 1);
		if(!PreferenceManager.getGameTutorialShowin())
			PreferenceManager.setGameTutorialShowin(true);
	}
}
