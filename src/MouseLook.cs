/*
 * Aims and fires the player's gun. Drag gestures turn the view within per-gun limits, and while
 * fire is held Update raycasts forward and passes hits to OnTap. OnTap counts the shot, drives the
 * barrel animators, spawns fire and blood effects, and damages any EnemyScript. A finishing kill
 * shot is instead replayed in slow motion and the damage is applied on its callback. canFire
 * throttles shots: OnTap clears it, and enableFire sets it again after FIRE_RATE while flashing a
 * muzzle. updateGun loads the selected gun's model, animators, muzzles, yaw range, capacity and
 * damage.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Camera-Control/Mouse Look")]

public class MouseLook : MonoBehaviour {
	
	public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
	public RotationAxes axes = RotationAxes.MouseXAndY;
	public float sensitivity = 250;
	public bool isZoomed = false;
	public float zoomFOV = 25.0f;
	[Range (0.0f, 1.0f)]
	public float zoomLevel = 0.1f;
	public float defaultFOV = 60.0f;
	[Range (0.0f, 1.0f)]
	public float Stability = 0.5f;
	public float minimumX = -360.0f;
	public float maximumX = 360.0f;
	public float minimumY = -60.0f;
	public float maximumY = 60.0f;
	public float MinRotationX = -120.0f;
	public float maxRotationX = 120.0f;
	public float MinRotationY = -20.0f;
	public float maxRotationY = 90.0f;
	private float rotationY = 0.0f;
	public float smoothing = 3.0f;
	private bool isTouchOver = true;
	public Bullet bulletPrefab;
	private bool isDown = false;
	/// <summary>
	/// Update only raycasts while this is set. OnTap clears it on each shot, and enableFire or
	/// enableFireControl sets it again.
	/// </summary>
	private bool canFire;
    /// <summary>
    /// SlowBarrel also uses this as its delay.
    /// </summary>
    private const float BLOODSPLAT_DISABLE_TIME = 0.2f;
	private bool HitYes = false;
    private bool SwitchMuzzle=true;
    public GameObject Player;
	public Canon Gun;
	/// <summary>
	/// Seconds between shots; enableFire waits this long before setting canFire again.
	/// </summary>
	private float FIRE_RATE;
	private int mGrenadeLauncherReLoadingTime;
	private int mGrenadeLauncherTotalDelay;
	private FingerGestures.SwipeDirection direction;
	private float rotationX = 0.0f;
	private float tempX = 0.0f;
	private float tempY = 0.0f;
	private Animator Left;
	private Animator Right;
	public GameObject Gun1,Gun2, Gun3,Gun4,Gun5,Gun6,Gun7,Gun8;
	public Animator Gun1Left, Gun1Right, Gun2Left, Gun2Right, Gun3Left, Gun3Right, Gun4Left, Gun4Right,Gun5Anim,Gun6anim,Gun7anim,Gun8anim;
	private RaycastHit hit, hit1, hit2, hit3, hit4;
	public Transform bulletCastPoint, bulletCastPointLeft, bulletCastPointRight, bulletCastPointUp, bulletCastPointDown;
	private float mBulletDamage;
    private GameObject MuzzleFlashLeft;
    private GameObject MuzzleFlashRight;
    public GameObject Gun1MuzzleLeft, Gun1MuzzleRight, Gun2MuzzleLeft, Gun2MuzzleRight, Gun3MuzzleLeft, Gun3MuzzleRight, Gun4MuzzleLeft, Gun4MuzzleRight,Gun5Muzzle,Gun6Muzzle,Gun7Muzzle,Gun8Muzzle;
	public GameObject BloodSplat;
    public DragRecognizer drag;
    private Vector3 MuzzleScale, MuzzleScale1, MuzzleScale2, MuzzleScale3, MuzzleScale4, MuzzleScale5, MuzzleScale6, MuzzleScale7,MuzzleScale8;

	public bool isEnabled;
    private int CurrentGun;
    public bool isMovementDisabled;

    public AudioSource[] gunSounds;
    private AudioSource cg1Sound;
    private AudioSource cg2Sound;
    public AudioSource shellSound;

    private HudScript hud;

    private float AirGunCapacity;
    private float AirGunReloadtime;

    public Texture2D emptyProgressBar;
    public Texture2D fullProgressBar;

    /// <summary>
    /// Number of reload icons in bullets shown so far. drawNow advances it, and reloadBullets and
    /// updateGun reset it.
    /// </summary>
    private int Count;
    float progress;
    private bool loading;

    public GameObject[] bullets;
    public LevelSwitchHandler LevelSwitcher;

    public GameObject Guns;

    public Texture FrontBlue;
    public Texture SideBlue;

    public Texture FrontGreen;
    public Texture SideGreen;

    public Texture FrontRed;
    public Texture SideRed;

    public Texture FrontViolet;
    public Texture SideViolet;

    public Texture FrontFire;
    public Texture SideFire;

    public GameObject MuzzleFront, MuzzleSide, MuzzleSide2;

    private bool isPressed = false;

    public tk2dSprite FireButton;

    public GameObject reloadText;

    private Vector2 pos = new Vector2(20f, 40f);
    private Vector2 size = new Vector2(96f, 96f);

    private Rect box2;
    private float b2width = 80;
    private float b2height = 40;
    private GameObject[] gos;

    private AudioSource emptyGunSound;
    public Transform[] firePoints;
    /// <summary>
    /// Incremented on each shot and taken modulo 2, so fire effects alternate between the first two
    /// firePoints.
    /// </summary>
    private int firePtIndex = 0;

    private int fireMaterialId;

    public GameObject killShotBullet;
    public HudAnimations hudAnim;

    public static event Action OnZoomPressed;
    public static event Action OnZoomUPPressed;
    public static event Action OnFirePressed;

    public MoveHeli heliMove;
    private bool firstTap = false;

	// Use this for initialization
	void Start ()
	{
        // A centred rectangle of 80 by 40. On a 1920 by 1080 screen it starts at (920, 520).
        box2 = new Rect((Screen.width / 2) - b2width / 2, (Screen.height / 2) - b2height / 2, b2width, b2height);
        LevelSwitcher.startMovement();
        hud = GameObject.FindGameObjectWithTag("Hud").GetComponent<HudScript>();

        // The pools have to exist before any Bullet or Explosion instance is requested from them.
        ObjectPoolExtensions.CreatePool<Bullet>(bulletPrefab);
        ObjectPoolExtensions.CreatePool<Explosion>(bulletPrefab.explosionPrefab);

		setGunsFiringRate();
		
		// Make the rigid body not change rotation 
		if (rigidbody)
			rigidbody.freezeRotation = true;
        Left = Gun1Left;
        Right = Gun1Right;

        AirGunCapacity = PreferenceManager.getGunCapacity(PreferenceManager.getSelectedGun());
        AirGunReloadtime = PreferenceManager.getAirGunReloadTime1();

        MuzzleFlashLeft = Gun1MuzzleLeft;
        MuzzleFlashRight = Gun1MuzzleRight;
	    // Scales are captured before any flash is tweened to zero, so animateMuzzle can restore
	    // full size on every shot.
	    MuzzleScale = MuzzleFlashLeft.transform.localScale;
        MuzzleScale1 = Gun1MuzzleLeft.transform.localScale;
        MuzzleScale2 = Gun2MuzzleLeft.transform.localScale;
        MuzzleScale3 = Gun3MuzzleLeft.transform.localScale;
        MuzzleScale4 = Gun4MuzzleLeft.transform.localScale;
        MuzzleScale5 = Gun5Muzzle.transform.localScale;
        MuzzleScale6 = Gun6Muzzle.transform.localScale;
        MuzzleScale7 = Gun7Muzzle.transform.localScale;
        MuzzleScale8 = Gun8Muzzle.transform.localScale;

        // Runs only after the scales above are cached, because it copies one of them into
        // MuzzleScale.
        updateGun();
	}
	
	private void updateGun() {
		CurrentGun = PreferenceManager.getSelectedGun();
        fireMaterialId = 1;
		
        // Switching guns clears the shot counter and the reload icon count.
        Constants.Bullet_Fired = 0;
		Count=0;
        setSound(CurrentGun);
        
        // Each case shows one model and sets the animators, muzzles and yaw range for it. Guns 5
        // to 8 have one animator and one muzzle of their own and borrow gun 4's right-hand ones.
        switch (CurrentGun) {
		case 1:
			setAllGunsFalse();
			Gun1.SetActive (true);
			Left = Gun1Left;
			Right = Gun1Right;
			MinRotationX = 10.0f;
			maxRotationX = 180.0f;
                if (PreferenceManager.getLevelNumber() == 1)
                {
                    AirGunCapacity = 20;
                }
                else {
                    AirGunCapacity = PreferenceManager.getGunCapacity(1);
                }
                
                AirGunReloadtime = PreferenceManager.getAirGunReloadTime1();
			MuzzleFlashLeft = Gun1MuzzleLeft; MuzzleFlashRight = Gun1MuzzleRight; 
			MuzzleScale = MuzzleScale1;
			break;
		case 2:
			setAllGunsFalse();
			Gun2.SetActive (true);
			Left = Gun2Left;
			Right = Gun2Right;
			MinRotationX = 30.0f;
			maxRotationX = 150.0f;
            AirGunCapacity = PreferenceManager.getGunCapacity(2);
			AirGunReloadtime = PreferenceManager.getAirGunReloadTime2();
			MuzzleFlashLeft = Gun2MuzzleLeft; MuzzleFlashRight = Gun2MuzzleRight; 
			MuzzleScale = MuzzleScale2;
			break;
		case 3:
			setAllGunsFalse();
			Gun3.SetActive (true);
			Left = Gun3Left;
			Right = Gun3Right;
			MinRotationX = 20.0f;
			maxRotationX = 160.0f;
            AirGunCapacity = PreferenceManager.getGunCapacity(3);
			AirGunReloadtime = PreferenceManager.getAirGunReloadTime3();
			MuzzleFlashLeft = Gun3MuzzleLeft; MuzzleFlashRight = Gun3MuzzleRight; 
			MuzzleScale = MuzzleScale3;
			break;
		case 4:
			setAllGunsFalse();
			Gun4.SetActive (true);
			Left = Gun4Left;
			Right = Gun4Right;
			MinRotationX = 20.0f;
			maxRotationX = 160.0f;
            AirGunCapacity = PreferenceManager.getGunCapacity(4);
			AirGunReloadtime = PreferenceManager.getAirGunReloadTime4();
			MuzzleFlashLeft = Gun4MuzzleLeft; MuzzleFlashRight = Gun4MuzzleRight; 
            MuzzleScale = MuzzleScale4;
			break;
        case 5:
            setAllGunsFalse();
            Gun5.SetActive(true);
            Left = Gun5Anim;
            Right = Gun4Right;
            MinRotationX = 10.0f;
            maxRotationX = 160.0f;
            AirGunCapacity = PreferenceManager.getGunCapacity(4);
            AirGunReloadtime = PreferenceManager.getAirGunReloadTime4();
            MuzzleFlashLeft = Gun5Muzzle; MuzzleFlashRight = Gun4MuzzleRight;
            MuzzleScale = MuzzleScale5;
            break;
        case 6:
            setAllGunsFalse();
            Gun6.SetActive(true);
            Left = Gun6anim;
            Right = Gun4Right;
            MinRotationX = 10.0f;
            maxRotationX = 155.0f;
            AirGunCapacity = PreferenceManager.getGunCapacity(4);
            AirGunReloadtime = PreferenceManager.getAirGunReloadTime4();
            MuzzleFlashLeft = Gun6Muzzle; MuzzleFlashRight = Gun4MuzzleRight;
            MuzzleScale = MuzzleScale6;
            break;
        case 7:

            setAllGunsFalse();
            Gun7.SetActive(true);
            Left = Gun7anim;
            Right = Gun4Right;
            MinRotationX = 10.0f;
            maxRotationX = 160.0f;
            AirGunCapacity = PreferenceManager.getGunCapacity(4);
            AirGunReloadtime = PreferenceManager.getAirGunReloadTime4();
            MuzzleFlashLeft = Gun7Muzzle; MuzzleFlashRight = Gun4MuzzleRight;
            MuzzleScale = MuzzleScale7;

            break;
        case 8:
            setAllGunsFalse();
            Gun8.SetActive(true);
            Left = Gun8anim;
            Right = Gun4Right;
            MinRotationX = 10.0f;
            maxRotationX = 160.0f;
            AirGunCapacity = PreferenceManager.getGunCapacity(4);
            AirGunReloadtime = PreferenceManager.getAirGunReloadTime4();
            MuzzleFlashLeft = Gun8Muzzle; MuzzleFlashRight = Gun4MuzzleRight;
            MuzzleScale = MuzzleScale8;

            break;

		}
        // Whatever the case read, the reload time ends at 0.5 seconds, so drawNow shows one icon
        // every 0.1 seconds.
        AirGunReloadtime = 0.5f;

        mBulletDamage = PreferenceManager.getGunDamage(CurrentGun);
		setGunsFiringRate();


        // This replaces the capacity chosen in the switch: level 1 gets 250, and other levels get
        // the stored capacity of the current gun.
        if (PreferenceManager.getLevelNumber() == 1)
        {
            AirGunCapacity = 250;
        }
        else
        {
            AirGunCapacity = PreferenceManager.getGunCapacity(CurrentGun);
        }
		
	}

    private void setAllGunsFalse() {
        Gun1.SetActive(false);
        Gun2.SetActive(false);
        Gun3.SetActive(false);
        Gun4.SetActive(false);
        Gun5.SetActive(false);
        Gun6.SetActive(false);
        Gun7.SetActive(false);
        Gun8.SetActive(false);
    }

    public void updateGunAndRate() {
        updateGun();
    }

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so OnDrag is not added twice after the component
        // is disabled and re-enabled.
        drag.OnGesture += OnDrag;
    }

    void OnDisable()
    {
        drag.OnGesture -= OnDrag;
    }

	// Update is called once per frame
	void Update ()
	{
        // The pause and movement checks apply only while fire is held. Otherwise Update runs on
        // while paused.
        if (isPressed)
        {
            if (Methods.isPaused())
                return;
            if (isMovementDisabled)
                return;
        }

        // Because OnTap clears canFire and enableFire restores it, holding fire gives at most one
        // shot per FIRE_RATE seconds of game time.
        if (canFire)
        {
            if (Physics.Raycast(bulletCastPoint.position, transform.forward, out hit, 5000))
            {

                Debug.DrawRay(bulletCastPoint.position, (transform.forward) * 500, Color.red);

                if (Constants.isContinousFire && isPressed)
                {
                    // A collider named Head adds Constants.HeadShotDamage in OnTap. Objects that
                    // are neither Head nor tagged enemy are also passed with the flag set.
                    if (hit.collider.gameObject.name.Equals("Head"))
                    {
                        Debug.Log("******HEAD-SHOT" + hit.transform.name);
                        Constants.HeadShots++;
                        hud.ShowHeadShot();
                        OnTap(hit.transform.gameObject, true, hit);
                    }
                    else if (hit.transform.tag.Equals("enemy"))
                    {
                        OnTap(hit.transform.gameObject, false, hit);
                    }
                    else
                    {
                        OnTap(hit.transform.gameObject, true, hit);
                    }
                }
                else if (!Constants.isContinousFire && isPressed)
                {
                    if (hit.transform.tag.Equals("enemy"))
                    {
                        
                    }
                    else
                    {
                        Debug.Log(hit.transform.name);
                    }
                }
            }
        }
        else
        {
            // With fire blocked, a spinning barrel drops to state 1 after 0.2 seconds and to 0
            // after 0.5. The check repeats each frame until the state reads 0.
            if (Left.GetInteger("State") != 0)
            {
                StartCoroutine(SlowBarrel());
                StartCoroutine(StopBarrel());
            }
        }

        // The Z key takes the same path as pressing the fire button.
        if (Input.GetKeyDown(KeyCode.Z))
        {
            onDown();
        }


	}

    /// <summary>
    /// From full speed (2) the barrels step through 1 to 0; from any other state they go straight
    /// to 0 after 0.5 seconds.
    /// </summary>
    public void SlowThenStopGuns() {
        if (Left.GetInteger("State") == 2)
        {
            StartCoroutine("SlowBarrel");
            StartCoroutine("StopBarrel");
        }
        else {
            StartCoroutine("StopBarrel");
        }
    }
    /// <summary>
    /// Marks fire as held, shows the pressed sprite and raises OnFirePressed. Once fire is held,
    /// repeat presses are ignored while paused or while movement is disabled.
    /// </summary>
    public void onDown() {
        if (isPressed)
        {
            if (Methods.isPaused())
                return;
            if (isMovementDisabled)
                return;
        }
        isPressed = true;
        FireButton.SetSprite(17);
        if (OnFirePressed != null)
            OnFirePressed();
    }
    /// <summary>
    /// Releasing always winds the barrels down and shows the released sprite.
    /// </summary>
    public void onUp() {
        if (Constants.IsFirstTime)
        {
        }
        StartCoroutine(SlowBarrel());
        StartCoroutine(StopBarrel()); 
        FireButton.SetSprite(18);
		isTouchOver = true;
		isPressed = false;
	}
	
	
	
	/// <summary>
	/// A rate below 90 maps to 1 - rate/100 seconds, so 50 gives 0.5. A rate of 90 or more gives
	/// 0.1. The final assignment then sets FIRE_RATE to 0.2 in every case.
	/// </summary>
	private void setGunsFiringRate() {
		float rate = getAirgunRate(CurrentGun);
		if(rate< 90)
			FIRE_RATE = 1-(float)(rate* 0.01);
		else{
			FIRE_RATE = 0.1f;
		}
		FIRE_RATE = 0.2f;
	}
	
		
	/// <summary>
	/// Under the 0.1 time scale the wait is divided by 10 to keep its real length. For example, 0.2
	/// becomes 0.02 scaled seconds, which is still 0.2 real seconds.
	/// </summary>
	IEnumerator enableFire() {
		float fireRate = FIRE_RATE;
		if(Time.timeScale==0.1f)
		{
			fireRate = fireRate/10;
		}
		yield return new WaitForSeconds(fireRate);
		canFire = true; 
        animateMuzzle();
		
		// Once more shots have been fired than the capacity, the barrels are set to wind down.
		if (AirGunCapacity < Constants.Bullet_Fired) {
			isTouchOver = true;
            StartCoroutine("SlowBarrel");
            StartCoroutine("StopBarrel");
			StopCoroutine("enableFire");
        }
        
			Left.SetInteger("State", 2);
			Right.SetInteger("State", 2);

		if(isPressed){
			Left.SetInteger("State", 2);
			Right.SetInteger("State", 2);
		}



	}


    /// <summary>
    /// Zooming in lowers the guns out of view, sets sensitivity to 4 and narrows the field of view
    /// to zoomFOV. It also swaps the HUD for the scope and slows the helicopter to 10 when no
    /// tutorial shows. Zooming out reverses each step, with sensitivity 8 and speed 20.
    /// </summary>
    private void ToggleZoom()
    {
		if(isZoomed){
			LeanTween.moveLocalY(Guns,-0.3336f,0.2f);
			if(!PreferenceManager.getGameTutorialShowin())
				heliMove.movementSpeed=20f;
			sensitivity = 8.0f;
			isZoomed = false;
			Constants.isZoom = false;
			camera.fieldOfView = defaultFOV;
			hud.hudItems.SetActive(true);
            hud.aim.SetActive(true);
            hud.zoomScope.SetActive(false);
            hudAnim.moveHuditems();
            if (OnZoomUPPressed != null)
                OnZoomUPPressed();
		} else {
			LeanTween.moveLocalY(Guns,-2.0f,0.1f);
			sensitivity = 4.0f;
			isZoomed = true;
			Constants.ZoomPressed = true;
			Constants.isZoom = true;
			
			if(!PreferenceManager.getGameTutorialShowin())
				heliMove.movementSpeed=10f;
			camera.fieldOfView = zoomFOV;
			hud.hudItems.SetActive(false);
			hud.aim.SetActive(false);
            hud.zoomScope.SetActive(true);
            if (OnZoomPressed != null)
                OnZoomPressed();
		}
    }

	/// <summary>
	/// After three seconds, faces the first object tagged enemy and keeps only the yaw, so the view
	/// stays level.
	/// </summary>
	private IEnumerator lookatNow() {
		yield return new WaitForSeconds(3f);
		GameObject enemy = GameObject.FindGameObjectWithTag("enemy");
		if(enemy!=null)
		{
			transform.LookAt(enemy.transform.position);
			transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
		}
	}
	
	/// <summary>
	/// Hides all five reload icons, then shows them one at a time, reloadTime/5 apart. Count
	/// continues from its current value, so it must be 0 for all five to reappear.
	/// </summary>
	private IEnumerator drawNow() {
		float reloadTime = AirGunReloadtime;
		float bulletDelay = 0.1f;
		if(Time.timeScale==0.1f)
		{
			reloadTime = reloadTime/10;
			bulletDelay = bulletDelay/10f;
		}
		for(int i = 0; i < 5; i++)
		{
			bullets[i].gameObject.SetActive(false);
		}
		yield return new WaitForSeconds(bulletDelay);
		while(Count < 5)
		{
			bullets[Count++].gameObject.SetActive(true);
			if(Count == 5) {
				yield return true;
				break;
			}
			
			yield return new WaitForSeconds(reloadTime/5);
		}
		
		
	}
	
	/// <summary>
	/// Toggles the reload text every 0.2 seconds. It ends only when reloadBullets stops it by name,
	/// which works because it is started by name.
	/// </summary>
	private IEnumerator reloadEffectRoutine() {
		float txtEffectTime = 0.2f;
		if(Time.timeScale==0.1f)
		{
			txtEffectTime = txtEffectTime/10;
		}
		while (true)
		{
			yield return new WaitForSeconds(txtEffectTime);
			reloadText.SetActive(!reloadText.activeSelf);
		}
	}
	
	/// <summary>
	/// Marks loading and blinks the text for the reload time, then clears the shot counter and icon
	/// count so firing can resume.
	/// </summary>
	private IEnumerator reloadBullets()
	{
		float reloadTime = AirGunReloadtime;
		if(Time.timeScale==0.1f)
		{
			reloadTime = reloadTime/10;
		}
        Methods.playSound(shellSound);
		StartCoroutine ("reloadEffectRoutine");
		loading = true;
		yield return new WaitForSeconds(reloadTime);
		Constants.Bullet_Fired = 0;
		loading =false;
		Count = 0;
		StopCoroutine("reloadEffectRoutine");
		reloadText.SetActive(false);

        if (PreferenceManager.getLevelNumber() == 1)
        {
            Constants.isTutorialSpawningPaused = false;
        }
	}

    public void OnTap(GameObject hitObject,bool isHeadShot, RaycastHit hit)
    {
        // With capacity set to 100 here, the level 1 check below starts a reload when the 100th
        // shot is counted.
        AirGunCapacity = 100;
        if (canFire)
    {
        isDown = true;
        canFire = false;
        Constants.Bullet_Fired++;

        // Only barrels not yet at full speed are set to 1 and play the spin-up sounds; enableFire
        // later raises them to 2.
        if (Left.GetInteger("State") != 2)
        {
            if (Constants.IsFirstTime)
            {
                Constants.IsFirstTime = false;
            }

            Left.SetInteger("State", 1);
            Right.SetInteger("State", 1);

            Methods.playSound(cg1Sound);
            Methods.playSound(cg2Sound);
        }
        // The fire point index runs 0, 1, 0, 1 and so on.
        FireEffectParticleScript fEffect = PoolHandler.Instance.getFireEffect(firePoints[firePtIndex++ % 2].position);
        fEffect.fire(transform.eulerAngles,fireMaterialId);
        // Start Blood Effects Animation 
        if(!hitObject.name.Contains("8_EnemyPlane"))//Plane don't have Blood splat 
            animateBloodSplat(hit.point);

        StartCoroutine("enableFire");

        // With kill shots on, a shot that would finish the enemy is replayed in slow motion.
        // killShotAnimFinish then applies the damage from the shotDamage and enemy fields set
        // here.
        shotDamage = mBulletDamage + (isHeadShot ? Constants.HeadShotDamage : 0);
        enemy = hitObject.GetComponent<EnemyScript>();
        if (enemy != null)
        {
            if (Constants.isKillShot && enemy.health <= shotDamage)
            {
                PlayKillShot(hit);
                hud.crossHair.SetActive(false);
            }
            else {
                enemy.setDamage(shotDamage);
            }
        }
        else
        {
            Debug.Log("Empty");
        }

        HitYes = true;
        



        // Reloading starts only in level 1, when the shot counter equals the capacity exactly and
        // no reload is running.
        if (PreferenceManager.getLevelNumber() == 1)
        {
            if (AirGunCapacity == Constants.Bullet_Fired && loading == false)
            {
                StartCoroutine("SlowBarrel");
                StartCoroutine("StopBarrel");
                StartCoroutine(drawNow());
                StartCoroutine("reloadBullets");
            }
        }
    }
    }
    /// <summary>
    /// Guns above 4 force the left flash, which is their own muzzle. Otherwise the flashes
    /// alternate, each reset to its cached scale and shrunk to zero over 0.3 seconds.
    /// </summary>
    private void animateMuzzle() {
        Methods.playSound(shellSound);
       if(CurrentGun > 4) {
           SwitchMuzzle = false;
       }
        if (SwitchMuzzle)
        {
            MuzzleFlashRight.SetActive(true);
            MuzzleFlashRight.transform.localScale = MuzzleScale;
            LeanTween.scale(MuzzleFlashRight, Vector3.zero, 0.3f).setOnComplete(onMuzzleComplete);
            SwitchMuzzle = false;
            Methods.playSound(cg1Sound);
            Methods.playSound(cg2Sound);
        }
        else
        {
            MuzzleFlashLeft.SetActive(true);
            MuzzleFlashLeft.transform.localScale = MuzzleScale;
            LeanTween.scale(MuzzleFlashLeft, Vector3.zero, 0.3f).setOnComplete(onMuzzleComplete);
            SwitchMuzzle = true;
            Methods.playSound(cg2Sound);
            Methods.playSound(cg1Sound);
        }
    }

    /// <summary>
    /// SwitchMuzzle was flipped after the flash started, so true means the left flash just played;
    /// that flash is hidden.
    /// </summary>
    void onMuzzleComplete() {
        if (SwitchMuzzle)
        {
            MuzzleFlashLeft.SetActive(false);
        }
        else
        {
            MuzzleFlashRight.SetActive(false);
        }

    }

    public void showGuns() {

        Guns.SetActive(true);
    }

    /// <summary>
    /// Uses the single shared splat, so a new hit moves it while the old one may still show.
    /// </summary>
    private void animateBloodSplat(Vector3 pos) {
        BloodSplat.transform.position = pos;
        BloodSplat.SetActive(true);
        StartCoroutine("disableBloodSplat");
    }

    private IEnumerator disableBloodSplat() {
        yield return new WaitForSeconds(BLOODSPLAT_DISABLE_TIME);
        BloodSplat.SetActive(false);
    }
	IEnumerator StopBarrel()
	{
		yield return new WaitForSeconds(0.5f);
        Left.SetInteger("State", 0);
        Right.SetInteger("State", 0);
	}

    /// <summary>
    /// When started together with StopBarrel, this sets state 1 at 0.2 seconds and StopBarrel sets
    /// 0 at 0.5 seconds.
    /// </summary>
    IEnumerator SlowBarrel() {
        yield return new WaitForSeconds(BLOODSPLAT_DISABLE_TIME);
        Left.SetInteger("State", 1);
        Right.SetInteger("State", 1);
        
    }

    public void PlayKillShot(RaycastHit pos) {
        StartCoroutine(killShot(pos));
        
    }
    bool waiting = true;

    /// <summary>
    /// Time slows to 1/100 until the bullet tween calls back. Because deltaTime is scaled, each
    /// ramp step grows with the current scale, so recovery starts slowly and then speeds up.
    /// </summary>
    IEnumerator killShot(RaycastHit hit) {
        if (isZoomed)
            ToggleZoom();

        Vector3 pos = hit.point;
        Vector3 origPos = killShotBullet.transform.position;
        killShotBullet.SetActive(true);
        Time.timeScale = 0.01f;
        LeanTween.move(killShotBullet, pos, 0.07f).setOnComplete(killShotAnimFinish);
        // Waits for killShotAnimFinish, then sets waiting back for the next kill shot.
        while (waiting) {
            yield return null;
        }
        waiting = true;
        while (Time.timeScale < 1.0f) {
            Time.timeScale += Time.deltaTime * 5;
            yield return null;
        }
        Time.timeScale = 1.0f;
    }

    private void killShotAnimFinish() {
        if (enemy != null)
        {
         enemy.setDamage(shotDamage);
        }
        waiting = false;
        killShotBullet.SetActive(false);
    }

    private float shotDamage;
    EnemyScript enemy;
    private bool found = false;

    // Event handler for the Drag gesture
    void OnDrag(DragGesture gesture)
    {
        if (Methods.isPaused())
            return;
        if (isMovementDisabled)
            return;

        // The first drag sets the yaw to 135 before adding movement.
        if (!firstTap)
		{
            firstTap = true;
            rotationX = 135;
		}
        isTouchOver = false;
        if (axes == RotationAxes.MouseXAndY)
        {
            float deltaTime = Time.deltaTime;
            // Multiplying by 10 under the 0.1 time scale makes a drag turn the view as far as at
            // normal speed.
            if (Time.timeScale == 0.1f)
            {
                deltaTime *= 10;
            }
            tempX = gesture.DeltaMove.x * (deltaTime * sensitivity);
            tempY = gesture.DeltaMove.y * (deltaTime * sensitivity);
            rotationX += tempX;
            if (rotationX < MinRotationX)
            {
                rotationX = MinRotationX;
            }
            else if (rotationX > maxRotationX)
            {
                rotationX = maxRotationX;
            }
            rotationY += tempY;
            // Pitch is clamped twice, so with the defaults it ends up between -20 and 60.
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
            if (rotationY < MinRotationY)
            {
                rotationY = MinRotationY;
            }
            else if (rotationY > maxRotationY)
            {
                rotationY = maxRotationY;
            }
            // Pitch is negated, so a positive rotationY tilts the view up.
            Vector3 localRotation = new Vector3(-rotationY, rotationX, 0);
            transform.localEulerAngles = localRotation;
        }
    }



    public void disableFireControl() {
        canFire = false;
    }

    public void disableAimIcon() {
        hud.aim.SetActive(false);
        hud.crossHair.SetActive(false);
    }

    public void enableFireControl() {
        canFire = true;
    }

    /// <summary>
    /// Only guns 1 to 4 have a stored rate; any other id returns -1.
    /// </summary>
    public int getAirgunRate(int id) {
       if (id == 1)
        {
            return PreferenceManager.getAirGunRate1();
        }
       else  if (id == 2)
        {
            return PreferenceManager.getAirGunRate2();
        }
       else  if (id == 3)
        {
            return PreferenceManager.getAirGunRate3();
        }
       else  if (id == 4)
        {
            return PreferenceManager.getAirGunRate4();
        }
       
        return -1;
    }

    /// <summary>
    /// firePtIndex and firstTap are left as they are, so the next drag adds to a yaw of 0.
    /// </summary>
    public void resetRotations() {
        rotationX = rotationY = 0;
    }
    /// <summary>
    /// Guns count from 1 and gunSounds from 0, so gun 3 uses gunSounds[2].
    /// </summary>
    public void setSound(int selectedGun) {
            selectedGun--;
        cg1Sound = gunSounds[selectedGun];
    }

}
