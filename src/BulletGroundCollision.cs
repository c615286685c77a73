using UnityEngine;

public class BulletGroundCollision : MonoBehaviour {

    public GameObject particleBoom;
    
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {


	
	}

  
     void OnCollisionEnter(Collision collision)
    {
        
            // The spawned effect appears at the contact point, and is never destroyed here.
            Instantiate(particleBoom, collision.contacts[0].point, Quaternion.identity);
                Destroy(collision.gameObject);
    }


}
