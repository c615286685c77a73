/*
 * Base enemy unit: onSpawn parents it to the Carrier, resets health and colliders, then picks one
 * movement mode, either plane flight tweens, none for bosses, NavMesh or direct steering toward
 * its spawn point's target, or a jitter for ground guns. Ground units start their weapon once
 * within stopDistance and stop it when the player dies. Laser and airstrike explosions reach
 * setDamage, which on the first drop to zero frees the spawn point, updates kill counters and
 * events, stops movement, plays the death animation and recycles the object after recycleDelay.
 * Subclasses hook in through OnStartingFire, OnGunFired and playDeathAnimation.
 */
using UnityEngine;
using System.Collections;

public class EnemyScript : MonoBehaviour 
{
	const float speed = 5.0f;
	const float HEALTHBAR_SHOW_DELAY = 2;

	/// <summary>
	/// Both are raised once per death from setDamage; the second also passes the enemy type.
	/// </summary>
	public static event System.Action OnEnemyKilled;
	public static event System.Action<Constants.EnemyType> OnEnemyKilledSpawnManager;
	
	public Constants.EnemyType enemyType;
	/// <summary>
	/// Degrees around the circle; circularMovement resets it to 356 and advances it by circleSpeed
	/// per second.
	/// </summary>
	private float angle = 270;
	/// <summary>
	/// Flips sign each frame, so the unit shifts back and forth by a millionth of a unit with no
	/// net drift over two frames.
	/// </summary>
	private float offsetForShake = -1f;
	public WeaponScript weapon;
	public ParticleEmitter particlesE;
	float rad;
	float rotationAngle;
	public float circleSpeed;
	public float radius;
	public float height;
	float mpX,mpZ;
	GameObject origin;
	/// <summary>
	/// Health at spawn, used as the divisor for the health bar fraction.
	/// </summary>
	float MAX_HEALTH;
	/// <summary>
	/// Units closer than this to their target stop moving and start firing.
	/// </summary>
	float stopDistance = 20;
	private GameObject target;
	public float health;		
	Bullet hitBullet;
	PlayerScript playerScript;
	bool isFirstTime = true;
	bool isFiring;
	bool isAlive;
	public float recycleDelay;
	public AudioSource deathSound;
	HudScript hud;
	MouseLook MouseScript;
	Vector3 spawnPosition;

	public HealthScript healthScript;

	/// <summary>
	/// Spawn point data: targetPos is where the unit heads, and isFree is set back to true on
	/// death.
	/// </summary>
	SPData posData;
	public NavMeshAgent self;
	public float rotationSpeed;
	public float moveSpeed;

	public bool groundGuns = false;
	public bool isBoss = false;
	public bool isPlane = false;

	public AudioSource vehicleMoveSound;
	public BoxCollider headCollider;

	/// <summary>
	/// Turn marks and bezier path parents for the plane's patrol, found by tag and name in
	/// planeAttackMovement.
	/// </summary>
	GameObject left,right,planePathLeft,planePathRight;
	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// Runs on each reuse from the pool. The early returns set priority: isPlane, then isBoss, then
	/// having a NavMeshAgent, then groundGuns.
	/// </summary>
	public void onSpawn(float pHealth,SPData pData)
	{
		// Every unit, the plane too, rides on the Carrier object so it moves with it.
		this.transform.parent = GameObject.FindGameObjectWithTag ("Carrier").transform;

		// Current and max health start equal, so the bar begins at a fraction of 1.
		MAX_HEALTH = health = pHealth;		
		posData = pData;
		isAlive = true;
		isFiring = false;
		if(gameObject.collider!= null)
		{
			gameObject.collider.enabled = true;
			if (headCollider != null)
				headCollider.enabled = true;
		}

		hud=GameObject.FindGameObjectWithTag ("Hud").GetComponent<HudScript>();

		MouseScript = GameObject.FindWithTag ("MainCamera").GetComponent<MouseLook>();
		gameObject.tag = "enemy";

		Constants.totalSpawn++;
		// Lookups run only on this instance's first spawn; later respawns keep the cached target,
		// PlayerScript and NavMeshAgent.
		if (target == null)
		{
			target = GameObject.FindGameObjectWithTag("Player");
			playerScript = target.GetComponent<PlayerScript>();
			self = this.GetComponent<NavMeshAgent> ();

		}
			
	

		Methods.playSound (vehicleMoveSound);

		if (isPlane)
		{
			planeStartMovement ();
			return;
		}
		if (isBoss)
		{
			return;
		}

		if (self != null)
		{
			StartCoroutine ("moveToTargetNavMesh");
			return;
		}
		if (!groundGuns)
		{
			StartCoroutine ("moveToTargetSimple");
			return;
		}
		else
		{
			StartCoroutine ("translateABit");
			return;
		}
	}

	IEnumerator moveToTargetNavMesh()
	{
		float distance = 0;
		while(true)
		{
			yield return new WaitForEndOfFrame();
		
			offsetForShake *= -1f;
			transform.Translate(0.000001f*offsetForShake,0,0);

			if (target != null)
			{
				if(!playerScript.isPlayerDead()) 
				{
					Vector3 targetPos = posData.targetPos.position;
					distance = Vector3.Distance (targetPos, this.transform.position);
					// Keeps setting the NavMesh destination while farther than stopDistance;
					// inside it, firing starts once because isFiring is then true.
					if (distance > stopDistance)
					{
						self.destination = targetPos;
					} 
					else if (!isFiring)
					{
						startFiring ();
					}
				} 
				else
				{
					// After the player dies firing stops, but the loop keeps running.
					if (isFiring) 
					{
						stopFiring ();
					}
				}
			}
			yield return Methods._sync(this);
		}}

	IEnumerator translateABit()
	{
		while(true)
		{
			yield return new WaitForEndOfFrame();
			
			offsetForShake *= -1f;
			transform.Translate(0.000001f*offsetForShake,0,0);
			yield return Methods._sync(this);
		}
	}


	IEnumerator moveToTargetSimple()
	{
		while(true)
		{
			yield return new WaitForEndOfFrame();
		
			offsetForShake *= -1f;
			transform.Translate(0.000001f*offsetForShake,0,0);

			if (target != null)
			{
				if(!playerScript.isPlayerDead()) 
				{
					float distance = Vector3.Distance (posData.targetPos.position, this.transform.position);
					if (distance > stopDistance)
					{
						// Turns toward the target at rotationSpeed scaled by frame time while
						// moving forward at moveSpeed units per second, so the unit follows a
						// curve rather than a straight line.
						transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (posData.targetPos.position - transform.position), rotationSpeed * Time.deltaTime);
						transform.position += transform.forward * moveSpeed * Time.deltaTime;
					}
					else if(!isFiring)
					{
						startFiring ();
					}
				} 
				else
				{
					if (isFiring) 
					{
						stopFiring ();
					}
				}
			}
			yield return Methods._sync(this);
		}
	}

	/// <summary>
	/// Plane flight is a chain of tween callbacks: 3 s to the first target, then takeOff, then
	/// planeAttackMovement's patrol, while takeoffRotation pitches the nose to 340 degrees after 2
	/// s.
	/// </summary>
	void planeStartMovement()
	{
		this.transform.Rotate (0,100,0);
		// moveLocal works in the parent's space, and the parent is the Carrier, so world marks go
		// through carrierPoint.
		LeanTween.moveLocal (this.gameObject, carrierPoint (posData.targetPos), 3).setOnComplete (takeOff);
		StartCoroutine ("takeoffRotation");
	}

	IEnumerator takeoffRotation()
	{
		yield return new WaitForSeconds (2);
		LeanTween.rotateX (this.gameObject, 340, 3);
	}

	void takeOff()
	{
		// The next waypoint is the targetPos of the SPData found on the first target, so spawn
		// points chain into a route; this leg takes 6 s with ease-out.
		LeanTween.moveLocal (this.gameObject , carrierPoint (posData.targetPos.gameObject.GetComponent<SPData>().targetPos),6).setOnComplete (planeAttackMovement).setEase(LeanTweenType.easeOutQuad);
	}

	public void startCircularPlaneMovement() 
	{
		// Starts only while active, since coroutines cannot start on an inactive object.
		if (this.gameObject.activeSelf)
		{
			StartCoroutine ("circularMovement");
			StartCoroutine ("planeAttackMovement");
		}
	}

	void planeAttackMovement()
	{
		left = GameObject.FindGameObjectWithTag ("left");
		right = GameObject.FindGameObjectWithTag ("right");

		planePathLeft=GameObject.Find ("PlanePathLeft");
		planePathRight=GameObject.Find ("PlanePathRight");

		transform.LookAt (left.transform.position);
		// Keeps only the yaw so the plane stays level.
		transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
		// The patrol loops: left mark, left path for 8 s, 15 s to the right mark, right path for 8
		// s, then 15 s back to the left mark.
		LeanTween.moveLocal (gameObject, carrierPoint (left.transform), 8).setOnComplete (onLeftReached);

	}

	void planeRotateLeft()
	{
		transform.LookAt (right.transform.position);
		transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
		LeanTween.moveLocal (gameObject, carrierPoint (right.transform), 15).setOnComplete (onRightReached);
	}

	void planeRotateRight()
	{
		transform.LookAt (left.transform.position);
		transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
		LeanTween.moveLocal (gameObject, carrierPoint (left.transform), 15).setOnComplete (onLeftReached);
	}

	void onLeftReached()
	{
		// Fire is stopped and started again at each arrival, so each bezier pass begins with a
		// fresh startFiring.
		weapon.stopFiring ();
		weapon.startFiring ();
		// PlanePathLeft needs at least four children; they are used in child order as the path
		// points, and the plane faces along the path.
		LTBezierPath ltPath = new LTBezierPath( new Vector3[] {carrierPoint (planePathLeft.transform.GetChild(0)) ,carrierPoint (planePathLeft.transform.GetChild(1)) ,carrierPoint (planePathLeft.transform.GetChild(2)) ,carrierPoint (planePathLeft.transform.GetChild(3))});
		LeanTween.moveLocal( gameObject, ltPath.pts, 8.0f ).setOrientToPath( true ).setDelay( 0.0f ).setOnComplete(planeRotateLeft);

	}
	void onRightReached()
	{
		weapon.stopFiring ();
		weapon.startFiring ();
		LTBezierPath ltPath =new LTBezierPath( new Vector3[] {carrierPoint (planePathRight.transform.GetChild(0)) ,carrierPoint (planePathRight.transform.GetChild(1)) ,carrierPoint (planePathRight.transform.GetChild(2)) ,carrierPoint (planePathRight.transform.GetChild(3))});
		LeanTween.moveLocal( gameObject, ltPath.pts, 8.0f ).setOrientToPath( true ).setDelay( 0.0f).setOnComplete(planeRotateRight);
	}

	// A mark's position in the space of the carrier that the plane rides.
	Vector3 carrierPoint(Transform mark)
	{
		return transform.parent.InverseTransformPoint (mark.position);
	}

	IEnumerator planeLookAt()
	{
		// Steers toward the player until within 50 units and then ends; distance is measured
		// before the first frame, so a plane already within 50 does nothing.
		float distance = Vector3.Distance (playerScript.gameObject.transform.position, this.transform.position);
		while(distance > 50)
		{
			yield return new WaitForEndOfFrame();
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (playerScript.gameObject.transform.position - transform.position), rotationSpeed*Time.deltaTime);
			transform.position += transform.forward * moveSpeed * Time.deltaTime;
			distance = Vector3.Distance (playerScript.gameObject.transform.position, this.transform.position);
		}

	}

	IEnumerator circularMovement()
	{
		angle = 356;
		weapon.startFiring ();

		origin = GameObject.FindGameObjectWithTag("centre");
		while (true) 
		{
			yield return new WaitForEndOfFrame();
			rad = angle * Mathf.Deg2Rad;
			// Point on a circle around the centre object at a fixed height; e.g. radius 10, angle
			// 356 and centre at the origin give about (9.98, height, -0.70).
			mpX =  origin.transform.position.x + radius * Mathf.Cos(rad);
			mpZ = origin.transform.position.z + radius * Mathf.Sin(rad);
			
			var newPos = new Vector3(mpX, height, mpZ);
			gameObject.transform.position = newPos;
			angle += circleSpeed * Time.deltaTime;
			// Heading comes from the position relative to the centre.
			rotationAngle = Mathf.Atan2 (transform.position.z - origin.transform.position.z, transform.position.x - origin.transform.position.x) * Mathf.Rad2Deg;
			// Yaw is the negated atan2 angle; e.g. a plane due +z of the centre has atan2 90 and
			// yaw -90.
			transform.localEulerAngles = new Vector3 (0, -rotationAngle, 0);
		}
	}
		
	/// <summary>
	/// Flies forward toward the target at moveSpeed; within stopDistance it starts a move to the
	/// next chained target, with moveSpeed used as the tween's duration in seconds.
	/// </summary>
	IEnumerator planeMovement()
	{
		Debug.Log ("Plane");
		this.transform.Rotate (0,100,0);
		while(true)
		{
			yield return new WaitForEndOfFrame();
			
			offsetForShake *= -1f;
			transform.Translate(0.000001f*offsetForShake,0,0);

			if (target != null)
			{
				if(!playerScript.isPlayerDead()) 
				{
					float distance = Vector3.Distance (posData.targetPos.position, this.transform.position);
					if (distance > stopDistance)
					{
						transform.position += transform.forward * moveSpeed * Time.deltaTime;
					}
					else 
					{

						LeanTween.move(this.gameObject,posData.targetPos.gameObject.GetComponent<SPData>().targetPos.position,moveSpeed);
					}
				} 
				else
				{
					if (isFiring) 
					{
						stopFiring ();
					}
				}
			}
			yield return Methods._sync(this);
		}

	}

	/// <summary>
	/// Damage depends only on the collider's name: P_Explosion deals LASER_DAMAGE and A_Explosion
	/// AIRSTRIKE_DAMAGE, and anything else is ignored.
	/// </summary>
	void OnTriggerEnter(Collider collider)
	{
		if (collider.name.Equals ("P_Explosion")) 
		{
			Debug.Log ("LaserDamage======="+Constants.LASER_DAMAGE);
			setDamage (Constants.LASER_DAMAGE);

			return;
		}
		if (collider.name.Equals ("A_Explosion")) 
		{
			Debug.Log ("AirStrikeDamage======="+Constants.AIRSTRIKE_DAMAGE);
			setDamage (Constants.AIRSTRIKE_DAMAGE);
			return;
		}
	}

	/// <summary>
	/// Health may drop below zero and keep falling on later hits, but the death branch runs once
	/// because isAlive is cleared inside it.
	/// </summary>
	public void setDamage(float damage)
	{
		health-=damage;
		setHealthBar ();
		if(health <= 0 && isAlive)
		{	
			if (posData != null)
			{
				posData.isFree = true;
			}
			healthScript.enabled = false;

			// Counts down once per kill; if one unit is left after this kill, Constants.isKillShot
			// is set.
			LMC.g_enemyUnitsRemaining--;

			if(OnEnemyKilled != null)
			{
				OnEnemyKilled();
			}
			if(OnEnemyKilledSpawnManager != null)
			{
				OnEnemyKilledSpawnManager(enemyType);
			}

			isAlive = false;
			if (LMC.g_enemyUnitsRemaining == 1)
			{
				Constants.isKillShot = true;
			}

			if(gameObject.collider!= null)
			{
				gameObject.collider.enabled = false;
				if (headCollider != null)
					headCollider.enabled = false;
			}
			// The steering and NavMesh coroutines and the unit's tweens (the plane's flight) are stopped.
			stopMovement ();
			playDeathAnimation ();

			this.StartCoroutine("recycleSelf");
		}
	}
	void stopMovement()
	{
		StopCoroutine ("moveToTargetSimple");
		StopCoroutine ("moveToTargetNavMesh");
		LeanTween.cancel (gameObject);
	}
	/// <summary>
	/// Shows the bar at the fraction of max health; e.g. 30 of 120 gives 0.25. Skipped once the
	/// unit is dead.
	/// </summary>
	void setHealthBar()
	{
		if(!isAlive)
		{
			return;
		}
		healthScript.enabled = true;
		healthScript.setHealth (health/MAX_HEALTH);
	}
	IEnumerator recycleSelf()
	{
		yield return new WaitForSeconds(recycleDelay);
		// Returns the object to its pool after recycleDelay seconds; onSpawn resets it on reuse.
		this.Recycle<EnemyScript>();

	}

	/// <summary>
	/// Base death steps; an override that does not call base skips them, as the commando's does.
	/// </summary>
	public virtual void playDeathAnimation()
	{
		stopFiring ();
		MouseScript.SlowThenStopGuns ();
		this.gameObject.tag = "dead";
		Methods.playSound (deathSound);
		if(enemyType == Constants.EnemyType.SOLDIER)
		{
			// Soldier kills add one to the stored count; achievements unlock only when the new
			// total is exactly 1, 5, 10 or 50.
			PreferenceManager.upgradeKillShots (1);
			int killShots = PreferenceManager.getKillShots ();
			switch (killShots) 
			{
			case 1:
				PlayServicesManager.UnlockAchievement ("YOUR_ACHIEVEMENT_ID_FIRST_TIME_KILL");
				break;
			case 5:
				PlayServicesManager.UnlockAchievement ("YOUR_ACHIEVEMENT_ID_5_TIME_KILL");
				break;
			case 10:
				PlayServicesManager.UnlockAchievement ("YOUR_ACHIEVEMENT_ID_10_TIME_KILL");
				break;
			case 50:
				PlayServicesManager.UnlockAchievement ("YOUR_ACHIEVEMENT_ID_50_TIME_KILL");
				break;
			}
		}
	}

	/// <summary>
	/// Sets isFiring so the movement loops call this once per approach, then lets subclasses react
	/// through OnStartingFire.
	/// </summary>
	void startFiring()
	{
		Methods.playSound (vehicleMoveSound);
		weapon.startFiring();
		isFiring=true;
		OnStartingFire ();
	}
	void stopFiring()
	{
		isFiring=false;
		weapon.stopFiring();
	}

	/// <summary>
	/// Empty here; subclasses override these to react when firing starts and when a shot is fired.
	/// </summary>
	public virtual void OnStartingFire()
	{
	}
	public virtual void OnGunFired()
	{
	}

	/// <summary>
	/// Faces the player on yaw only; planes return early since their heading comes from tweens.
	/// </summary>
	public void lookAtPlayer()
	{
		if (isPlane) 
		{
			return;
		}
		transform.LookAt (GameObject.FindGameObjectWithTag ("Player").gameObject.transform.position);
		transform.eulerAngles = new Vector3 (0,transform.eulerAngles.y, 0);
	}

	/// <summary>
	/// The Player object found on the first spawn; null before onSpawn has run.
	/// </summary>
	public GameObject getTarget()
	{
		return target;
	}

}
