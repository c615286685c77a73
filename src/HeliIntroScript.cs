using UnityEngine;

public class HeliIntroScript : MonoBehaviour {

	public Transform[] Points;
	public Transform tutorialSpawnPoint;
	public GameObject ReachPoint;
	public float time;
	// Use this for initialization
	void Start () {
	
	}

	void Awake(){

		GA.API.Design.NewEvent("SplashStart:LoadingStart:LoadingEnd:MainMenuScreen:PlayButtonMainMenu:LevelScreen:Level" + PreferenceManager.getLevelNumber() + ":PlayButton:LoadingStart:LoadingEnd:GamePlayScreen");

		// The stored spawn index is 1-based; Points[spawn - 1] needs spawn between 1 and
		// Points.Length.
		int spawn = PreferenceManager.getSpawn ();
		if (PreferenceManager.getGameTutorialShowin()) {
			transform.position = Points [spawn - 1].transform.position;
		}else{
			transform.position = tutorialSpawnPoint.position;
		}
		// Wraps after the last point so the next run starts at index 1 again, cycling through the
		// spawn points.
		if (spawn == Points.Length) {
			spawn = 0;	
		}
		spawn++;
		PreferenceManager.setSpawn (spawn);
		// Runs after positioning so the heli is already at its spawn point when the gun shows.
		gameObject.GetComponent<MoveHeli> ().ShowGun ();
		gameObject.GetComponent<MoveHeli>().onHeliReached();
	}

	void Reached(){
		gameObject.GetComponent<MoveHeli>().onHeliReached();
	}

	// Update is called once per frame
	void Update () {
	
	}
}
