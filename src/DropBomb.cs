/*
 * Drops a load of airstrike bombs from a pooled plane the first time its trigger touches a
 * collider after enabling, then recycles the plane five seconds later. bombsDropped is reset in
 * OnEnable, so each spawn drops once, and the bomb count comes from AirParent.
 */
using UnityEngine;
using System.Collections;

public class DropBomb : MonoBehaviour {
	public GameObject player;
	public AirStrikeBomb bombPrefab;

	float distance;
	int mAirStrikeLevel;
	int mTotalBombs;
	int mTotalPlanes;
	bool bombsDropped;
	Vector3 startingPos;

	const float MAX_THROW_ANGLE = 50;
	const float DROP_BOMB_DISTANCE = 1f;
	const float ROTATION_SPEED = 100;

	public AudioSource jetSound;
	public AudioSource launchSound;
	public AirStrikeScript AirParent;
	
	public float SPEED = 200.0f;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	void OnEnable()
	{
		bombsDropped = false;
	}
	
	void OnTriggerEnter(Collider collision)
	{
		// One load of bombs a flight, whatever else the plane touches.
		if (bombsDropped)
			return;
		bombsDropped = true;
		for (int i = 0; i < AirParent.mTotalBombs; i++)
		{
			// Random.Range(0, 100) gives 0 to 99, so values 51 to 99 choose -1 and 0 to 50 choose
			// 1.
			float randomX = Random.Range(0, 100) > 50 ? -1 : 1;
			float randomZ = Random.Range(0, 100) > 50 ? -1 : 1;

			// Each bomb tilts up to MAX_THROW_ANGLE degrees on x and z; e.g. randomZ -1 with draw
			// 20 and randomX 1 with draw 35 gives Euler(-20, 0, 35).
			AirStrikeBomb bomb = bombPrefab.Spawn(gameObject.transform.position, Quaternion.Euler(randomZ * Random.Range(0.0f, MAX_THROW_ANGLE), 0, randomX * Random.Range(0.0f, MAX_THROW_ANGLE)));
			bomb.dropBomb(3f);
		}
		this.StartCoroutine(recycleSelf());
	}

	IEnumerator recycleSelf()
	{
		yield return new WaitForSeconds(5);
		this.Recycle();
	}
}
