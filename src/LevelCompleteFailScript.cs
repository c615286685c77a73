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
		PreferenceManager.setLevelNumber(PreferenceManager.getLevelNumber() + 1);
		if(!PreferenceManager.getGameTutorialShowin())
			PreferenceManager.setGameTutorialShowin(true);
	}
}
