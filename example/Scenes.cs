/*
 * Builds the store and gameplay object trees in code, wiring each script's fields as a scene file
 * would. Root makes inactive top-level objects, Child makes children that are active unless told
 * otherwise, and Fill uses reflection to give every still-null public GameObject or listed
 * component field a child named after that field. Because Fill skips fields that are already set,
 * anything wired by hand must be set before Fill runs. BuildStore moves the store's controls into
 * the panels that show and hide them, and it activates itself only when it has no parent.
 * BuildGameplay wires the carrier, spawn spots, inactive enemy prefabs, the heli with the player
 * and camera, and the HUD with its own store, then activates the roots last.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the store and gameplay scenes in code from the real scripts, as the engine would load them:
/// objects are named after the fields that hold them, art is a blank object, prefabs stay inactive.
/// </summary>
public static class Scenes
{
	/// <summary>A scene object, inactive until the scene is activated.</summary>
	static GameObject Root(string name, Transform parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		// The object is switched off before any script is added, so in Unity its scripts' Awake
		// and OnEnable wait until the scene root is set active.
		go.SetActive(false);
		if (parent != null)
			go.transform.parent = parent;
		if (tag != null)
			go.tag = tag;
		return go;
	}

	static GameObject Child(string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, Transform parent) where T : Component
	{
		return Child(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// These are the field types Fill creates a child for. Transform is listed too, but it gets the
	/// child's own transform instead of a new component.
	/// </summary>
	static readonly Type[] PARTS = { typeof(Transform), typeof(TextMesh), typeof(AudioSource), typeof(ParticleSystem),
		typeof(ParticleEmitter), typeof(Animator), typeof(tk2dSprite), typeof(tk2dUIItem), typeof(tk2dCamera) };

	/// <summary>
	/// Gives every empty public GameObject, engine or toolkit component field of the script a child
	/// object named after the field; TextMesh counters hold "0". Game scripts are wired by hand.
	/// </summary>
	static T Fill<T>(T script) where T : Component
	{
		foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// Fields that are already set, by hand or by an earlier Fill, are kept. So hand wiring
			// must come first, or Fill's generic child takes the place.
			if (field.GetValue(script) != null)
				continue;
			Type type = field.FieldType;
			if (type == typeof(GameObject))
				field.SetValue(script, Child(field.Name, script.transform));
			else if (Array.IndexOf(PARTS, type) >= 0)
			{
				GameObject go = Child(field.Name, script.transform);
				// A Transform cannot be added as a component, so the child's existing transform is
				// used.
				Component c = type == typeof(Transform) ? go.transform : go.AddComponent(type);
				if (c is TextMesh mesh)
					mesh.text = "0";
				field.SetValue(script, c);
			}
		}
		return script;
	}

	public static NewStoreScript BuildStore(Transform parent = null)
	{
		GameObject root = Root("Store", parent);
		NewStoreScript store = root.AddComponent<NewStoreScript>();
		store.topBar = Fill(Add<TopBarScript>("topBar", root.transform));
		// The price texts go under their top-up panels, so hiding a panel on the next lines also
		// hides its price.
		store.topBar.txtCashTopUpPrice.transform.parent = store.topBar.cashTopUpPanel.transform;
		store.topBar.txtGemsTopUpPrice.transform.parent = store.topBar.gemsTopUpPanel.transform;
		store.topBar.cashTopUpPanel.SetActive(false);
		store.topBar.gemsTopUpPanel.SetActive(false);
		store.StoreMainPanel = Add<AnimateTweenUsingPositionArray>("StoreMainPanel", root.transform);
		// Index 0 puts the panel at the origin and index 1 puts it ten units below.
		store.StoreMainPanel.positions = new Vector3[] { Vector3.zero, new Vector3(0, -10, 0) };
		store.GunsModelParent = Child("GunsModelParent", root.transform);
		// There is one model per gun, named GunModel1 onward. Only the first is active, so gun 1
		// shows before the store picks one.
		store.GunsModelArray = new GameObject[STATCONSTANTS.TOTAL_GUNS];
		for (int i = 0; i < store.GunsModelArray.Length; i++)
			store.GunsModelArray[i] = Child("GunModel" + (i + 1), store.GunsModelParent.transform, i == 0);
		// This Fill runs after the hand-set fields, so it creates only the remaining panels,
		// buttons and texts that the In calls below reparent.
		Fill(store);
		// Each part goes in the panel that the store shows and hides with it.
		static void In(GameObject panel, params Component[] parts)
		{
			foreach (Component part in parts)
				part.transform.parent = panel.transform;
		}
		In(store.panelMain, store.btnGunUpgrade, store.btnShipUpgrade, store.btnSpecialupgrade);
		In(store.panelGunUpgrade, store.GunsModelParent.transform, store.btnGunLeft, store.btnGunRight, store.txtGunTitle, store.gunCapacity,
			store.selectedSprite.transform, store.lockSprite.transform, store.gunUpgradeBarSprite.transform, store.gunCapacityBar.transform,
			store.btnSelect, store.GunBuyPanel.transform, store.GunUpgradePanel.transform);
		In(store.GunBuyPanel, store.btnBuyGun, store.txtGunPrice);
		In(store.GunUpgradePanel, store.btnUpgradeGunDamage, store.txtGunDamageCost, store.txtGunUpgradeCost, store.txtCurrentDamage,
			store.txtNextDamage, store.gunDamageBar.transform, store.fullyUpgradedCapacity.transform, store.fullyUpgradedDamage.transform);
		In(store.panelShipUpgrade, store.btnHealthandVoltUpgrade, store.txtHealthUpgradeCost, store.txtHealthLvl, store.txtHealthVoltTitle,
			store.txtCurrentHealth, store.txtNextHealth, store.VoltHealthSprite, store.shipStabilityBar.transform, store.fullyUpgradedStability.transform);
		In(store.panelSpecialUpgrade, store.btnShieldUpgrade, store.txtSpecialUpgradeCost, store.txtShieldLvl, store.txtSpecial,
			store.txtCurrentSpecial, store.txtNextSpecial);
		// Every subpanel, dialog, the left arrow and the fully-upgraded marks start hidden, which
		// leaves the main panel as the visible one.
		foreach (GameObject hidden in new[] { store.panelGunUpgrade, store.panelShipUpgrade, store.panelSpecialUpgrade,
			store.EnergyWarningDialog, store.weaponBuyDialogue, store.btnGunLeft.gameObject,
			store.fullyUpgradedCapacity, store.fullyUpgradedDamage, store.fullyUpgradedStability })
			hidden.SetActive(false);
		// A store built under a parent stays inactive, as the HUD's copy does. A standalone store
		// is switched on at once.
		if (parent == null)
			root.SetActive(true);
		return store;
	}
	static Transform Point(string name, Transform parent, float x, float y, float z)
	{
		Transform t = Child(name, parent).transform;
		t.localPosition = new Vector3(x, y, z);
		return t;
	}

	static BoxCollider Box(GameObject go, float x, float y, float z, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>A spawn spot on the carrier: the unit starts at z + walk and heads for z, straight ahead.</summary>
	static SPData Spot(string name, Transform carrier, float y, float z, float walk)
	{
		// The spot's object hangs under the carrier, so both points move with it. Spot("X", c, 0,
		// 25, 30) gives target z 25 and start z 55.
		SPData spot = Add<SPData>(name, carrier);
		spot.targetPos = Point("target", spot.transform, 0, y, z);
		spot.startPos = Point("start", spot.transform, 0, y, z + walk);
		return spot;
	}

	/// <summary>An inactive enemy prefab: box and rigidbody, its gun, its health bar.</summary>
	static T Unit<T>(string name, Constants.EnemyType type, float width, float fireRate, float damage) where T : EnemyScript
	{
		GameObject go = Root(name);
		// A 180 degree yaw faces the unit toward minus z, the way it travels from a spot's start
		// to its nearer target.
		go.transform.rotation = Quaternion.Euler(0, 180, 0);
		Box(go, width, 2, width);
		go.AddComponent<Rigidbody>();
		T unit = go.AddComponent<T>();
		unit.enemyType = type;
		unit.weapon = go.AddComponent<WeaponScript>();
		unit.weapon.fireRate = fireRate;
		unit.weapon.damage = damage;
		// The health script is filled first, so it gets its bar child. The unit's healthScript
		// field is then already set when Fill(unit) runs.
		unit.healthScript = Fill(go.AddComponent<HealthScript>());
		unit.recycleDelay = 2;
		unit.rotationSpeed = 5;
		unit.moveSpeed = 6;
		return Fill(unit);
	}

	static T Soldier<T>(string name) where T : EnemyScript
	{
		// A soldier is 1 wide, fires every 2 and deals 1. A separate head box 1.25 up becomes
		// headCollider.
		T soldier = Unit<T>(name, Constants.EnemyType.SOLDIER, 1, 2, 1);
		GameObject head = Child("Head", soldier.transform);
		head.transform.localPosition = new Vector3(0, 1.25f, 0);
		soldier.headCollider = Box(head, 0.5f, 0.5f, 0.5f);
		return soldier;
	}

	static T Tank<T>(string name) where T : EnemyTankScript
	{
		T tank = Unit<T>(name, Constants.EnemyType.VEHICLE, 3, 2, 2);
		// BlastTank is the child that Fill created inside Unit. It is hidden here, so it shows
		// only when something turns it on.
		tank.BlastTank.SetActive(false);
		return tank;
	}

	public static HudScript BuildGameplay()
	{
		// The carrier with the spawn spots straight ahead of the camera; it sails on beside the heli at
		// the same speed (both keep their scripts' speed).
		GameObject carrier = Root("Carrier", null, "Carrier");
		LevelSwitchHandler switcher = carrier.AddComponent<LevelSwitchHandler>();
		GameObject managerObject = Root("EnemySpawnManager");
		EnemySpawnManager manager = managerObject.AddComponent<EnemySpawnManager>();
		SpawnPositionHandler spots = managerObject.AddComponent<SpawnPositionHandler>();
		manager.spawnPositionHandler = spots;
		spots.soldierSpawnPositions = new SPData[4];
		for (int i = 0; i < spots.soldierSpawnPositions.Length; i++)
			spots.soldierSpawnPositions[i] = Spot("SoldierSpot" + i, carrier.transform, 0, 25 + 3 * i, 30);
		spots.vehicleSpawnPositions = new[] { Spot("VehicleSpot0", carrier.transform, 0, 40, 40), Spot("VehicleSpot1", carrier.transform, 0, 48, 40) };
		spots.groundGunSpawnPositions = new[] { Spot("GroundGunSpot0", carrier.transform, 0, 70, 10), Spot("GroundGunSpot1", carrier.transform, 0, 78, 10) };
		SPData planeSpot = Spot("PlaneSpot", carrier.transform, 20, 80, 20);
		// The plane's target point carries a second SPData whose target is a climb point 25 up and
		// 60 ahead of the plane spot. This chains a second leg after arrival.
		planeSpot.targetPos.gameObject.AddComponent<SPData>().targetPos = Point("climb", planeSpot.transform, 0, 25, 60);
		spots.planeSpawnPositions = new[] { planeSpot };
		manager.bossSpawnPoint = Point("bossSpawnPoint", carrier.transform, 0, 0, 50);
		manager.tutorialPoints = new GameObject[4];
		for (int i = 0; i < manager.tutorialPoints.Length; i++)
			manager.tutorialPoints[i] = spots.soldierSpawnPositions[i].gameObject;
		manager.levelCompleteOrBossShowDelay = 2;
		manager.soldierPrefab = Soldier<EnemySoldierScript>("1_Soldier");
		manager.rocketSoldierPrefab = Soldier<EnemyRocketSoldierScript>("2_RocketSoldier");
		manager.jeepPrefab = Unit<EnemyJeepScript>("3_Jeep", Constants.EnemyType.VEHICLE, 2, 2, 1);
		manager.jeepPrefab.gameObject.AddComponent<NavMeshAgent>().speed = 6;
		manager.rocketJeepPrefab = Unit<EnemyRocketJeepScript>("4_RocketJeep", Constants.EnemyType.VEHICLE, 2, 2, 2);
		manager.tankPrefab = Tank<EnemyTankScript>("5_Tank");
		manager.aaGunPrefab = Unit<AAGunScript>("6_AAGun", Constants.EnemyType.GROUNDGUN, 2, 2, 1);
		manager.samPrefab = Unit<SAMScript>("7_SAM", Constants.EnemyType.GROUNDGUN, 2, 3, 3);
		manager.planePrefab = Unit<EnemyPlaneScript>("8_EnemyPlane", Constants.EnemyType.VEHICLE, 3, 2, 2);
		manager.bossPrefab = Tank<BossTankScript>("9_BossTank");
		Fill(manager);
		foreach (string side in new[] { "left", "right", "centre" })
		{
			GameObject mark = Child(side, carrier.transform);
			mark.tag = side;
			// The left, right and centre markers sit at x -30, 30 and 0, all 20 up and 60 ahead on
			// the carrier.
			mark.transform.localPosition = new Vector3(side == "left" ? -30 : side == "right" ? 30 : 0, 20, 60);
		}
		foreach (string path in new[] { "PlanePathLeft", "PlanePathRight" })
		{
			Transform pathRoot = Child(path, carrier.transform).transform;
			float side = path == "PlanePathLeft" ? -1 : 1;
			for (int i = 0; i < 4; i++)
				Point("P" + i, pathRoot, side * 30, 20, 60 + 10 * i - (i == 3 ? 20 : 0));
		}

		// The heli carries the player and the camera with its guns.
		GameObject heli = Root("Heli");
		HeliIntroScript intro = heli.AddComponent<HeliIntroScript>();
		// With no parent these points are top-level objects at the world origin, so they do not
		// move with the heli.
		intro.Points = new[] { Point("SpawnPoint1", null, 0, 0, 0), Point("SpawnPoint2", null, 0, 0, 0) };
		intro.tutorialSpawnPoint = Point("tutorialSpawnPoint", null, 0, 0, 0);
		MoveHeli move = heli.AddComponent<MoveHeli>();
		Fill(intro);
		GameObject playerObject = Child("Player", heli.transform);
		playerObject.tag = "Player";
		PlayerScript player = Fill(playerObject.AddComponent<PlayerScript>());
		player.hitSprite.gameObject.SetActive(false);
		player.spawnManager = manager;
		// The gunner's mount: at the guns' rest yaw of 135 the camera looks straight ahead.
		Transform mount = Child("GunMount", heli.transform).transform;
		mount.localEulerAngles = new Vector3(0, -135, 0);
		GameObject cameraObject = Child("MainCamera", mount);
		// The camera's +135 cancels the mount's -135, giving it a net yaw of 0 relative to the
		// heli.
		cameraObject.transform.localEulerAngles = new Vector3(0, 135, 0);
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>();
		MouseLook look = cameraObject.AddComponent<MouseLook>();
		look.drag = cameraObject.AddComponent<DragRecognizer>();
		look.Player = playerObject;
		look.Gun = Add<Canon>("Gun", cameraObject.transform);
		// The bullet and explosion prefabs are inactive roots, like the enemy prefabs.
		look.bulletPrefab = Root("Bullet").AddComponent<Bullet>();
		look.bulletPrefab.explosionPrefab = Root("Explosion").AddComponent<Explosion>();
		look.LevelSwitcher = switcher;
		look.heliMove = move;
		// There is one audio source per gun, named gunSound1 upward, so index i matches gun i + 1.
		look.gunSounds = new AudioSource[STATCONSTANTS.TOTAL_GUNS];
		for (int i = 0; i < look.gunSounds.Length; i++)
			look.gunSounds[i] = Add<AudioSource>("gunSound" + (i + 1), cameraObject.transform);
		look.bullets = new GameObject[5];
		for (int i = 0; i < look.bullets.Length; i++)
			look.bullets[i] = Child("bullet" + (i + 1), cameraObject.transform);
		look.firePoints = new[] { Point("firePoint1", cameraObject.transform, -1, 0, 1), Point("firePoint2", cameraObject.transform, 1, 0, 1) };
		Fill(look);
		// Fill created these four as active children, so they are hidden explicitly.
		foreach (GameObject hidden in new[] { look.Guns, look.killShotBullet, look.BloodSplat, look.reloadText })
			hidden.SetActive(false);
		move.controlScript = look;
		player.controlScript = look;

		// The HUD with its powers, the level end panel and the store.
		GameObject hudObject = Root("Hud", null, "Hud");
		HudScript hud = hudObject.AddComponent<HudScript>();
		hud.player = player;
		// hudItems and gameItems start inactive and stay hidden until the HUD turns them on.
		hud.hudItems = Child("hudItems", hudObject.transform, false);
		HudAnimations slides = hud.hudItems.AddComponent<HudAnimations>();
		hud.gameItems = Child("gameItems", hudObject.transform, false);
		slides.stats = Slide("stats", hud.hudItems);
		slides.powerUpButtons = Slide("powerUpButtons", hud.hudItems);
		slides.GameItems = hud.gameItems.AddComponent<AnimateTweenUsingPositionArray>();
		slides.GameItems.positions = new[] { new Vector3(0, -5, 0), new Vector3(0, -20, 0) };
		look.hudAnim = slides;
		hud.levelFailComplete = Add<LevelCompleteFailScript>("levelFailComplete", hudObject.transform);
		Fill(hud.levelFailComplete).gameObject.SetActive(false);
		// The store is built under the HUD and left inactive, because BuildStore activates only
		// parentless stores.
		hud.store = BuildStore(hudObject.transform);
		// The strike flies across the carrier 60 ahead of the units, keeping pace with it, so its bombs
		// land on them after their 3 s fall.
		hud.airstrike = Add<AirStrikeScript>("airstrike", carrier.transform);
		hud.airstrike.startPoint = Point("startPoint", hud.airstrike.transform, -60, 15, 110);
		// The end point moves the distance the carrier covers during the flight: with speed 20 and
		// flightTime 4 it lands at z 110 + 80 = 190.
		hud.airstrike.endPoint = Point("endPoint", hud.airstrike.transform, 60, 15, 110 + switcher.speed * hud.airstrike.flightTime);
		// The bomb trigger zone sits on the flight line at the start depth of z 110.
		Box(Child("BombZone", hud.airstrike.transform), 4, 4, 4, true).transform.localPosition = new Vector3(0, 15, 110);
		GameObject plane = Root("AirStrikePlane");
		Box(plane, 2, 1, 2);
		hud.airstrike.planePrefab = Fill(plane.AddComponent<DropBomb>());
		GameObject bomb = Root("AirStrikeBomb");
		AirStrikeBomb bombScript = bomb.AddComponent<AirStrikeBomb>();
		bombScript.explosion = Child("A_Explosion", bomb.transform);
		// The bomb's blast is a 20 by 40 trigger box that is switched on when the bomb reaches the
		// ground.
		Box(bombScript.explosion, 20, 4, 40, true);
		hud.airstrike.planePrefab.bombPrefab = bombScript;
		hud.mine = Add<PowerLaserMissile>("mine", hudObject.transform);
		hud.mine.explosion = Child("P_Explosion", hud.mine.transform);
		Box(hud.mine.explosion, 6, 4, 6, true);
		Fill(hud);
		// Fill gave hudCamera its own child object, and a Camera is added to that object.
		hud.hudCamera.gameObject.AddComponent<Camera>();
		// Each text is moved under its screen, so hiding or showing the screen carries the text
		// with it.
		hud.newUnitName.transform.parent = hud.newUnityScreen.transform;
		hud.totalUnitCount.transform.parent = hud.totalUnityScreen.transform;
		foreach (GameObject hidden in new[] { hud.aim, hud.crossHair, hud.headShot, hud.distaceShot, hud.pausePanel, hud.TutorialPanel,
			hud.gunReloadDialog, hud.sharkBite, hud.zoomScope, hud.newUnityScreen, hud.totalUnityScreen })
			hidden.SetActive(false);

		GameObject pools = Root("PoolHandler");
		pools.AddComponent<PoolHandler>().fireEffectPrefab = Root("FireEffect").AddComponent<FireEffectParticleScript>();

		// Roots are activated only after all wiring is done, in this order, with the heli last.
		foreach (GameObject root in new[] { carrier, managerObject, pools, hudObject, heli })
			root.SetActive(true);
		return hud;
	}

	static AnimateTweenUsingPositionArray Slide(string name, GameObject parent)
	{
		AnimateTweenUsingPositionArray slide = Add<AnimateTweenUsingPositionArray>(name, parent.transform);
		slide.positions = new[] { new Vector3(0, 5, 0), new Vector3(0, 20, 0) };
		return slide;
	}
}
