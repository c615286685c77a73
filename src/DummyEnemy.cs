using UnityEngine;

public class DummyEnemy : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
			transform.position=this.transform.position;
	}
	void OnTriggerEnter(Collider collider)
	{
		Debug.Log(collider.name);
		// Only the laser explosion object is reacted to, matched by exact GameObject name.
		if(collider.name.Equals("P_Explosion"))
		{
			Debug.Log("Damage="+Constants.LASER_DAMAGE);
		}
	}
}
