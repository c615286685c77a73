/*
 * Launches a strike. It sets the bomb count to 2 plus the stored strike level, spawns the single
 * pooled plane at startPoint facing endPoint, tweens it there over flightTime, and then raises
 * OnAirstrikeComplete.
 */
using UnityEngine;
using System;

public class AirStrikeScript : MonoBehaviour {

	public static event Action OnAirstrikeComplete;

	public int mTotalBombs;
	public DropBomb planePrefab;
	public Transform startPoint;
	public Transform endPoint;
	public float flightTime = 4f;

	void Awake(){
		planePrefab.CreatePool(1);
	}

	public void launchStrike(){
		mTotalBombs = 2 + PreferenceManager.getAirStrikeLevel();
		DropBomb plane = planePrefab.Spawn(startPoint.position, Quaternion.LookRotation(endPoint.position - startPoint.position));
		plane.AirParent = this;
		LeanTween.move(plane.gameObject, endPoint.position, flightTime).setOnComplete(onStrikeComplete);
	}

	void onStrikeComplete(){
		if(OnAirstrikeComplete != null)
			OnAirstrikeComplete();
	}
}
