/*
 * Drives the gameplay scene through the shared session as a player would, then checks spawning,
 * enemy movement and fire, the player's shots, special powers, dialogues and level end against the
 * game's static counters and stored preferences. Level, Quiet and a plain Play choose how a level
 * starts. Spawn, Anchor and Clear then shape the field before the assertions. The static
 * properties are computed on every read from the HUD down, so after a scene change they reach the
 * new objects. Units counts only objects tagged enemy, so a killed unit whose tag has turned to
 * dead stops counting, even while its wreck is still active.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GameplayTests : GameTest
{
	/// <summary>
	/// Each property walks from the HUD on every access rather than caching, so tests that play on
	/// into a new level still read the live player, camera control and spawn manager.
	/// </summary>
	static HudScript Hud => Constants.getHud();
	static PlayerScript Player => Hud.player;
	static MouseLook Look => Player.controlScript;
	static EnemySpawnManager Manager => Player.spawnManager;
	static float Health => Player.getHealth();
	/// <summary>
	/// The bar's x scale is the power left over 99, so one full use of a 33 power from 99 reads 66
	/// / 99.
	/// </summary>
	static float PowerBar => GameObject.Find("PowerBar").transform.localScale.x;
	/// <summary>
	/// Found by tag each time; dead units are retagged and recycled objects are inactive, and
	/// GameObject.Find ignores inactive objects, so this is the live field.
	/// </summary>
	static EnemyScript[] Units => GameObject.FindGameObjectsWithTag("enemy").Select(g => g.GetComponent<EnemyScript>()).ToArray();

	// A level past the tutorial: its units come by the level's rules.
	void Level(int n, params string[] commands)
	{
		// Marks the tutorial as seen, so the level number set next decides the units instead of
		// the four tutorial soldiers.
		PreferenceManager.setGameTutorialShowin(true);
		PreferenceManager.setLevelNumber(n);
		// A level past the tutorial opens paused on the total-units dialogue, as the dialogue test
		// shows, so it is continued here before the test's own commands.
		Play("gameplay", "wait 0.1", "send Hud onTotalUnityContinue");
		Run(commands);
	}

	// The tutorial level with its spawning held, so only the units a test spawns are on the field.
	void Quiet()
	{
		// Set before Play so the tutorial never spawns its soldiers; the reload test shows a
		// finished magazine clears this flag again.
		Constants.isTutorialSpawningPaused = true;
		Play("gameplay", "wait 0.1");
	}

	// The carrier and the heli at anchor, so that paths can be followed in world space.
	static void Anchor() => Object.FindObjectsOfType<LevelSwitchHandler>()[0].speed = Look.heliMove.movementSpeed = 0;

	// Spawns as the spawn manager does (free spot, health by level, enemy list); -1 spawns the plane.
	static EnemyScript Spawn(int id)
	{
		// The snapshot lets the new unit be told apart from those already on the field.
		EnemyScript[] before = Units;
		// The spawn methods are non-public, so they are reached by reflection; spawnPlane takes no
		// arguments, and spawnEnemy takes the enemy id.
		typeof(EnemySpawnManager).GetMethod(id < 0 ? "spawnPlane" : "spawnEnemy", BindingFlags.NonPublic | BindingFlags.Instance)
			.Invoke(Manager, id < 0 ? null : new object[] { id });
		// Null when nothing new appeared, for example when no spot of that kind was free and the
		// unit was queued; more than one new unit would throw.
		return Units.Except(before).SingleOrDefault();
	}

	// Holds the trigger until the level's units are all dead.
	void Clear()
	{
		// Holds fire and polls every half second. There are at most 200 polls, which is 100 s of
		// game time, and the loop stops once the level's remaining count reaches 0.
		Run("send MainCamera onDown");
		for (int i = 0; i < 200 && LMC.g_enemyUnitsRemaining > 0; i++)
			Run("wait 0.5");
		Run("send MainCamera onUp");
	}

	// Where a unit stands on the carrier, which sails on beside the heli.
	static Vector3 OnCarrier(Transform unit) => unit.position - GameObject.FindWithTag("Carrier").transform.position;

	/// <summary>
	/// Half a world unit of slack absorbs frame timing; the actual vector is the failure message.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.5f, actual.ToString());

	/// <summary>
	/// Press, hold for the given seconds of game time, release: one burst.
	/// </summary>
	static string[] Fire(string seconds) => new[] { "send MainCamera onDown", "wait " + seconds, "send MainCamera onUp" };

	[Fact]
	public void HeliIntroStartsTheLevel()
	{
		// Without Level the tutorial plays: its count shows 4 and its first soldier arrives about
		// 2 s in.
		Play("gameplay", "wait 0.1");

		Assert.Contains(GA.Events, e => e.Contains(":Level1:PlayButton:"));
		Assert.True(Active("hudItems") && Active("gameItems") && Active("aim") && Active("Guns"));
		Assert.Equal("4", Text("txtEnemyCount"));
		Assert.Empty(Units);
		Run("wait 2");
		Assert.Single(Units);
		// The heli is well out on z and level with the carrier, which sails beside it.
		Assert.True(GameObject.Find("Heli").transform.position.z > 30);
		Assert.Equal(GameObject.Find("Heli").transform.position.z, GameObject.Find("Carrier").transform.position.z, 1);
	}

	[Fact]
	public void UnitsSpawnOnATimerQueueAndComeBackWhenOneOfTheirKindDies()
	{
		Level(1, "wait 2");
		// Level 1 past the tutorial has 6 units; one is on the field at 2 s and four after 30 s
		// more.
		Assert.Equal("6", Text("txtEnemyCount"));
		Assert.Single(Units);
		Run("wait 30");
		Assert.Equal(4, Units.Length);

		// A 0.7 s burst kills one unit: the count drops to 5, yet four stay on the field because a
		// queued unit of its kind takes its place, making 5 spawned in all.
		Run(Fire("0.7"));
		Assert.Equal("5", Text("txtEnemyCount"));
		Assert.Equal(4, Units.Length);
		Assert.Equal(5, Constants.totalSpawn);

		Clear();
		// After the field is cleared, the level-complete title is up within 8 s.
		Run("wait 8");
		Assert.Empty(Units);
		Assert.Equal("Level Complete", Text("title"));
	}

	[Theory]
	[InlineData(0, 44.9f)]
	[InlineData(2, 40)]
	public void UnitsAdvanceFireAndStopFiringWhenKilled(int id, float z)
	{
		// Row 0 is a soldier, which halts 44.9 from the carrier; row 2 is the jeep, which stops at
		// 40.
		Quiet();
		if (id == 2)
			Anchor(); // the jeep's NavMesh agent heads for a world position
		EnemyScript unit = Spawn(id);
		Run("wait 8");
		// Measured from the carrier, which keeps moving, so z is where the unit halted relative to
		// it after 8 s of advancing and firing.
		Assert.Equal(z, OnCarrier(unit.transform).z, 1);
		Assert.True(Health < 100);

		unit.recycleDelay = 5; // the wreck stays longer than a firing interval
		// Damage equal to its health kills it; the player's health is then watched for one recycle
		// delay.
		unit.setDamage(unit.health);
		float health = Health;
		// Nothing hits the player during the 4.8 s that follow, and the wreck is still active; by
		// 5.2 s the recycle delay of 5 has passed and it is gone.
		Run("wait 4.8");
		Assert.Equal(health, Health);
		Assert.True(unit.gameObject.activeSelf);
		Run("wait 0.4");
		Assert.False(unit.gameObject.activeSelf);
	}

	[Fact]
	public void TankFiresAndItsDeathPaysABonus()
	{
		// Enables the tank in the preferences before the scene starts.
		PreferenceManager.IsEnemyTank = true;
		Quiet();
		EnemyTankScript tank = (EnemyTankScript)Spawn(4);
		Run("wait 9");
		Assert.True(Health < 100);
		Near(new Vector3(0, 0, 60), OnCarrier(tank.transform)); // where it halted, after several recoils
		Run(Fire("6"));

		Assert.Equal("dead", tank.tag);
		// The bonus is paid within 10 to 16, and the first tank kill also logs a GA event and
		// reports its achievement at 100.
		Assert.InRange(Constants.killBonus, 10, 16);
		Assert.Contains("Level1:TanksKilled1", GA.Events);
		Assert.Contains("ReportProgress YOUR_ACHIEVEMENT_ID_TANK_FIRST_KILL 100", Social.Reported);
		Assert.True(tank.BlastTank.activeSelf);
	}

	[Fact]
	public void PlaneTaxisClimbsAttacksAndFires()
	{
		Quiet();
		EnemyScript plane = Spawn(-1);
		// The plane appears 20 up and 100 ahead of the carrier.
		Assert.Equal(new Vector3(0, 20, 100), OnCarrier(plane.transform));
		Run("wait 9.1");
		// It has climbed to 25 and closed to 60 by 9.1 s, then banks out to x -30 at 20 up by 17.1
		// s without hurting the player; its fire lands in the next 3 s.
		Near(new Vector3(0, 25, 60), OnCarrier(plane.transform));
		Run("wait 8");
		Near(new Vector3(-30, 20, 60), OnCarrier(plane.transform));
		Assert.Equal(100, Health);
		Run("wait 3");
		Assert.True(Health < 100);
		plane.setDamage(plane.health);
		// A downed plane is recycled within 2.1 s.
		Run("wait 2.1");
		Assert.False(plane.gameObject.activeSelf);
	}

	[Theory]
	[InlineData(9, 10, "23", true)]
	[InlineData(9, 9, "23", false)]
	[InlineData(8, 10, "20", false)]
	public void PlaneComesOnOddLevelsAbove7AfterMoreThan10Spawns(int level, int spawned, string total, bool plane)
	{
		Level(level);
		// Set after the level starts, so the first timed spawn at about 2 s comes on top of it.
		// From 10 on level 9 that spawn is a plane; from 9 it is not, nor on even level 8.
		Constants.totalSpawn = spawned; // units spawned so far in the level
		Run("wait 2.1");
		// The level's total shows too: 23 units on level 9, 20 on level 8.
		Assert.Equal(total, Text("txtEnemyCount"));
		Assert.Equal(plane, Units.Any(u => u is EnemyPlaneScript));
	}

	[Fact]
	public void BossComesLastOnEvery5thLevelAndItsDeathCompletesIt()
	{
		PreferenceManager.IsEnemyTank = true;
		PreferenceManager.upgradeGunDamage(1, 2000);
		Level(5);
		// The first Clear kills every ordinary unit; the boss then arrives within 8 s as the only
		// unit.
		Clear();
		Run("wait 8");
		BossTankScript boss = Assert.IsType<BossTankScript>(Units.Single());
		Near(new Vector3(0, 0, 50), OnCarrier(boss.transform));
		// The boss starts with 1500 health, and the level stays open while it lives.
		Assert.Equal(1500, boss.health);
		Assert.False(Active("levelFailComplete"));

		Clear();
		Assert.Equal("Level Complete", Text("title"));
		// Killing the boss completes level 5 and stores level 6.
		Assert.Equal(6, PreferenceManager.getLevelNumber());
	}

	[Fact]
	public void AWonLevelPaysItsKillBonusAndSavesItsXp()
	{
		PreferenceManager.IsEnemyTank = true;
		// 10 s lets all four tutorial soldiers arrive before the tank is added.
		Play("gameplay", "wait 10");
		Spawn(4);
		LMC.g_enemyUnitsRemaining++; // the tank is one more unit to kill
		Run("drag 0 0.3", "send MainCamera onDown", "wait 8", "drag 0 -0.3"); // head shots on the soldiers
		Clear();
		Run("wait 0.1");
		Assert.Equal("Level Complete", Text("title"));
		Assert.InRange(Constants.killBonus, 10, 16);
		// Cash starts at 500, so all that is added for the won level is the kill bonus.
		Assert.Equal(500 + Constants.killBonus, PreferenceManager.getPlayerCash());
		Assert.True(Constants.HeadShots > 0);
		// 40 plus 20 for each head shot; for example, 3 head shots give 100.
		Assert.Equal(40 + 20 * Constants.HeadShots, PreferenceManager.getPlayerXP());
		Assert.Contains("ReportScore LEADERBOARD_ID_XP_PLACEHOLDER " + PreferenceManager.getPlayerXP(), Social.Reported);
	}

	[Fact]
	public void ALevelsCountersStartAgainWhenPlayingOn()
	{
		// The aim is raised so the tutorial's kills are head shots.
		Play("gameplay", "wait 10", "drag 0 0.3");
		Clear(); // head shots, and a kill shot on the last soldier
		// Goes on through the store: its Play loads the next gameplay level, whose total-units
		// dialogue is continued here before units arrive.
		Run("send Hud showStore", "click btnPlay", "wait 3", "send Hud onTotalUnityContinue", "wait 4");
		Run(Fire("2"));
		Assert.Equal(7, LMC.g_enemyUnitsRemaining); // the first kill is no kill shot
		Assert.Equal(1, Time.timeScale);
		// Head shots, spawns and slowed time from the tutorial must not carry over; a totalSpawn
		// of 1 counts only the new level's first unit.
		Assert.Equal(0, Constants.HeadShots);
		Assert.Equal(1, Constants.totalSpawn);
	}

	[Fact]
	public void TutorialIs4SoldiersAndClearingItCompletesTheLevel()
	{
		Play("gameplay", "wait 10");
		Assert.Equal(4, Units.OfType<EnemySoldierScript>().Count());
		// The four soldiers take every soldier spawn spot.
		Assert.All(Manager.spawnPositionHandler.soldierSpawnPositions, spot => Assert.False(spot.isFree));

		Clear();
		Run("wait 0.1");
		Assert.Equal("Level Complete", Text("title"));
		Assert.False(Constants.isGameLost || Active("hudItems") || Active("aim"));
		Assert.Equal(2, PreferenceManager.getLevelNumber());
		// Completing the tutorial stores level 2, keeps the tutorial marked as seen and counts all
		// four kills as kill shots.
		Assert.True(PreferenceManager.getGameTutorialShowin());
		Assert.Equal(4, PreferenceManager.getKillShots());
	}

	[Fact]
	public void DragAimsFromYaw135WithinTheGunsLimits()
	{
		// A drag of (2, 1) turns yaw from 135 to 145 and pitch from 0 to 355, that is -5: five
		// degrees per drag unit.
		Play("gameplay", "wait 0.1", "drag 2 1");
		Near(new Vector3(355, 145, 0), Look.transform.localEulerAngles);
		// Large drags clamp: pitch at 20, yaw at 180 on one side and 10 on the other.
		Run("drag 100 -100");
		Near(new Vector3(20, 180, 0), Look.transform.localEulerAngles);
		Run("drag -100 0");
		Near(new Vector3(20, 10, 0), Look.transform.localEulerAngles);
	}

	[Theory]
	[InlineData(0, 6, 0)]
	[InlineData(1.25f, 16, 1)]
	public void ShotsHitTheUnitInSightAndHeadShotsHitHarder(float drop, float damage, int headShots)
	{
		// 4.5 s lets the first soldiers reach the field.
		Play("gameplay", "wait 4.5");
		// Takes the soldier with the lowest z, the one the shot is expected to hit.
		EnemyScript soldier = Units.OrderBy(u => u.transform.position.z).First();
		soldier.transform.position -= new Vector3(0, drop, 0); // brings the head into the sight
		Run(Fire("0.1"));
		Assert.Equal(1, Constants.Bullet_Fired);
		// Soldiers have 20 health: a body shot takes 6 and a head shot 16.
		Assert.Equal(20 - damage, soldier.health);
		Assert.Equal(headShots, PreferenceManager.getHeadShots());
		Assert.Equal(headShots == 1, Active("headShot"));
		// The first head shot reports its achievement once, and the head-shot sprite is gone
		// within 0.5 s.
		Assert.Equal(headShots, Social.Reported.Count(r => r.Contains("HEADSHOT_1 ")));
		Run("wait 0.5");
		Assert.False(Active("headShot"));
	}

	[Theory]
	[InlineData(1, 2)]
	[InlineData(3, 20)] // a shot that kills exactly
	public void KillShotSlowsTimeUntilItsBulletLands(int gun, float health)
	{
		PreferenceManager.setSelectedGun(gun);
		Play("gameplay", "wait 10", "send MainCamera onDown", "wait 4");
		// While the killing bullet flies, time runs at 0.01 and damage waits for it: gun 1 leaves
		// 2 health, and gun 3 leaves all 20 of a shot that kills exactly.
		Assert.Equal(0.01f, Time.timeScale);
		Assert.True(Active("killShotBullet"));
		Assert.Equal(health, Units.Single().health);
		// When the bullet lands the unit dies and time returns to 1.
		Run("wait 6");
		Assert.Empty(Units);
		Assert.Equal(1, Time.timeScale);
		Assert.False(Active("killShotBullet"));
	}

	[Fact]
	public void EveryKillShotUnzoomsAndWaitsForItsBullet()
	{
		Play("gameplay", "wait 0.1");
		// Forced on so the very first kill takes the kill-shot path.
		Constants.isKillShot = true; // as when one unit is left
		Run("wait 9.9", "send MainCamera ToggleZoom", "send MainCamera onDown", "wait 1");
		// Firing a kill shot while zoomed cancels the zoom and restores the field of view to 60.
		Assert.False(Constants.isZoom);
		Assert.Equal(60, Look.camera.fieldOfView);
		Run("wait 8.5"); // the second soldier's kill shot is in flight
		Assert.Equal(0.01f, Time.timeScale);
		// Each kill shot waits for its bullet before the count drops: it still reads 3 mid-flight
		// and 2 once landed.
		Assert.Equal(3, LMC.g_enemyUnitsRemaining);
		Run("wait 3");
		Assert.Equal(2, LMC.g_enemyUnitsRemaining);
	}

	[Fact]
	public void Level1GunReloadsAfter100ShotsAndResumesTheTutorial()
	{
		Quiet();
		Manager.spawnSoldierCustom(0, 3);
		Run("wait 3");
		Units.Single().health = 1000; // a target that takes the whole magazine
		// About 21.5 s of holding nearly empties the magazine of 100, and spawning is still held.
		Run("send MainCamera onDown", "wait 21.5");
		Assert.True(Constants.Bullet_Fired > 95 && Constants.isTutorialSpawningPaused);
		Run("wait 1");
		// Within a second the reload restarts the count near 0 and lifts the tutorial's spawning
		// pause.
		Assert.InRange(Constants.Bullet_Fired, 0, 5);
		Assert.False(Constants.isTutorialSpawningPaused);
	}

	[Theory]
	[InlineData(false, 10, 20)]
	[InlineData(true, 20, 20)]
	public void ZoomButtonNarrowsTheViewAndHidesTheHud(bool pastTutorial, float zoomedSpeed, float speed)
	{
		PreferenceManager.setGameTutorialShowin(pastTutorial);
		Play("gameplay", "wait 0.1", "send Hud ZoomButtonPressed");
		// The zoom gives a field of view of 25, hides the HUD and shows the scope.
		Assert.Equal(25, Look.camera.fieldOfView);
		Assert.False(Active("hudItems") || Active("aim"));
		Assert.True(Active("zoomScope"));
		// The heli moves at 10 while zoomed in the tutorial and at 20 past it; unzoomed it is 20
		// either way.
		Assert.Equal(zoomedSpeed, Look.heliMove.movementSpeed);
		Run("send Hud ZoomButtonPressed");
		Assert.Equal(60, Look.camera.fieldOfView);
		Assert.True(Active("hudItems") && Active("aim"));
		Assert.False(Active("zoomScope"));
		Assert.Equal(speed, Look.heliMove.movementSpeed);
	}

	[Fact]
	public void ShieldBlocksFireUntilItRunsOut()
	{
		Quiet();
		Spawn(5);
		// A second press while the shield is up costs nothing: power is 66 / 99, one 33 spent.
		Run("send Hud OnInvulPressed", "send Hud OnInvulPressed");
		Assert.Equal(66 / 99f, PowerBar, 3);
		// Fire is blocked for at least 5.9 s and gets through again by 8.4 s.
		Run("wait 5.9");
		Assert.Equal(100, Health);
		Run("wait 2.5");
		Assert.True(Health < 100);
		Run("send Hud OnInvulPressed");
		// Once the shield is down, a new press charges another 33.
		Assert.Equal(33 / 99f, PowerBar, 3);
	}

	[Fact]
	public void AirStrikeBombsTheFieldAndItsPlaneIsRecycled()
	{
		Quiet();
		Spawn(0);
		EnemyScript outside = Spawn(-1); // the plane flies above the blasts
		// As with the shield, only the first press counts, and one DropBomb is out.
		Run("send Hud OnAirStrikePressed", "send Hud OnAirStrikePressed");
		Assert.Equal(66 / 99f, PowerBar, 3);
		Assert.Single(Object.FindObjectsOfType<DropBomb>());
		Run("wait 5.5");
		// The blasts clear the ground unit by 5.5 s, while the plane above them is left.
		Assert.Equal(outside, Units.Single());
		Run("wait 2");
		// The bomb object is gone 2 s later, and a new strike can then be bought.
		Assert.Empty(Object.FindObjectsOfType<DropBomb>());
		Run("send Hud OnAirStrikePressed");
		Assert.Equal(33 / 99f, PowerBar, 3);
	}

	[Fact]
	public void AirStrikeBombsFallAlongTheirTiltsFromOneDropPoint()
	{
		Quiet();
		Run("send Hud OnAirStrikePressed", "wait 5.1");
		AirStrikeBomb[] bombs = Object.FindObjectsOfType<AirStrikeBomb>();
		// Three bombs land at three different spots.
		Assert.Equal(3, bombs.Select(b => b.transform.position).Distinct().Count());
		// Back along each bomb's tilted axis from the ground (y 0) to the plane's height (15): one point.
		Vector3[] drops = bombs.Select(b => b.transform.position + b.transform.rotation * Vector3.up * (15 / (b.transform.rotation * Vector3.up).y)).ToArray();
		Assert.All(drops, d => Near(drops[0], d));
	}

	[Fact]
	public void LaserMissileFliesToAUnitAndBlowsItUp()
	{
		Quiet();
		EnemyScript unit = Spawn(5);
		Run("send Hud OnLaserMissilePressed", "wait 0.5");
		// The power is spent at the press, but the missile has not arrived after 0.5 s.
		Assert.Equal(66 / 99f, PowerBar, 3);
		Assert.Equal(100, unit.health);
		Run("wait 0.7");
		// It lands by 1.2 s: health 100 falls to -5, and the unit is tagged dead.
		Assert.Equal(-5, unit.health);
		Assert.Equal("dead", unit.tag);
	}

	[Fact]
	public void LaserPressedBeforeTheFirstUnitWaitsForIt()
	{
		Play("gameplay", "wait 0.1", "send Hud OnLaserMissilePressed", "wait 4.5");
		Assert.Equal(66 / 99f, PowerBar, 3);
		// The missile waits for the first soldier instead of being lost: power is spent once, and
		// one of the four is killed by 4.6 s.
		Assert.Equal(3, LMC.g_enemyUnitsRemaining);
	}

	[Fact]
	public void LaserBlastStaysOnItsTargetAndHurtsOnlyTheUnitsInside()
	{
		Play("gameplay", "wait 12", "send Hud OnLaserMissilePressed", "wait 2");
		Assert.Equal(2, LMC.g_enemyUnitsRemaining); // the target and the soldier 3 away; 6 and 9 away are outside
		// The survivors are untouched at the full 20 health.
		Assert.All(Units, u => Assert.Equal(20, u.health));
	}

	[Fact]
	public void HealthAndPowerRefillsCostACoinEach()
	{
		Quiet();
		Spawn(5);
		// Waiting 2.5 s lets the unit hurt the player and the air strike empties some power, so
		// both refills have something to fill.
		Run("wait 2.5", "send Hud OnAirStrikePressed", "send Hud OnHealthBtnPressed", "send Hud OnPowerUpBtnPressed");
		Assert.Equal(100, Health);
		Assert.Equal(1, PowerBar);
		// Each refill costs one coin from 20, and the HUD text follows.
		Assert.Equal(18, PreferenceManager.getPlayerCoins());
		Assert.Equal("18", Text("txtCoin"));
	}

	[Fact]
	public void RefillsAreRefusedWhenFull()
	{
		Play("gameplay", "wait 0.1", "send Hud OnHealthBtnPressed", "send Hud OnPowerUpBtnPressed");
		// With health and power full, both refills are refused and the coins stay at 20.
		Assert.Equal(20, PreferenceManager.getPlayerCoins());
	}

	[Theory]
	[InlineData(6, 66)]
	[InlineData(7, 33)]
	[InlineData(13, 0)]
	public void PowerCostsRiseWithTheUpgradeLevel(int level, float left)
	{
		// Upgrade levels start at 1, so this raises the air strike to the row's level.
		PreferenceManager.upgradeAirStrikeLevel(level - 1);
		Play("gameplay", "wait 0.1", "send Hud OnAirStrikePressed");
		// The cost of one use rises with the level: from 99, level 6 leaves 66, level 7 leaves 33,
		// and level 13 leaves 0.
		Assert.Equal(left / 99, PowerBar, 3);
	}

	[Fact]
	public void PauseFreezesTheLevelUntilResumedOrQuit()
	{
		// While paused, a drag and 3 s of waiting change nothing.
		Play("gameplay", "wait 4.5", "send Hud onBackPause", "drag 5 5", "wait 3");
		EnemyScript soldier = Units[0];
		Assert.True(Methods.isPaused() && Active("pausePanel"));
		Assert.False(Active("hudItems") || Active("gameItems") || Active("aim"));
		// Spawning is frozen, the aim keeps yaw 135, and unit health bars are hidden.
		Assert.Equal(2, Units.Length);
		Assert.Equal(new Vector3(0, 135, 0), Look.transform.localEulerAngles);
		Assert.False(soldier.healthScript.bar.activeSelf);

		Run("send Hud onPauseNo", "wait 0.1");
		Assert.False(Methods.isPaused() || Active("pausePanel"));
		Assert.True(Active("hudItems") && Active("gameItems") && Active("aim"));
		Assert.True(soldier.healthScript.bar.activeSelf);

		// Quitting from the pause loads Menus, ends the session and restores time to 1.
		Run("send Hud onBackPause", "send Hud onPauseYes");
		Assert.Equal("Menus", Host.LoadedLevel);
		Assert.True(session.Ended);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void NewUnitDialoguePausesForTheFirstTankOnly()
	{
		Quiet();
		Spawn(4);
		// The dialogue opens about 3 s after the first tank appears and pauses the game.
		Run("wait 2.9");
		Assert.False(Active("newUnityScreen"));
		Run("wait 0.2");
		Assert.True(Active("newUnityScreen") && Methods.isPaused());
		Assert.Equal("Tank", Text("newUnitName"));
		Run("wait 1", "send Hud onNewUnityContinue");
		Assert.False(Active("newUnityScreen") || Methods.isPaused());

		// A second tank opens no dialogue.
		Spawn(4);
		Run("wait 3.2");
		Assert.False(Active("newUnityScreen") || Methods.isPaused());
	}

	[Fact]
	public void TotalUnitsDialoguePausesTheLevelUntilContinue()
	{
		PreferenceManager.setGameTutorialShowin(true);
		PreferenceManager.setLevelNumber(3);
		Play("gameplay", "wait 3");
		Assert.True(Active("totalUnityScreen") && Methods.isPaused());
		// Level 3 shows 10 units, and none spawn until the dialogue is continued.
		Assert.Equal("10", Text("totalUnitCount"));
		Assert.Empty(Units);
		Run("send Hud onTotalUnityContinue", "wait 2.1");
		Assert.False(Active("totalUnityScreen") || Methods.isPaused());
		Assert.Single(Units);
	}

	[Fact]
	public void GameOverShowsTheFailedPanel()
	{
		Play("gameplay", "wait 6");
		// 100 damage ends the game at once.
		Player.setDamage(100);
		Run("wait 0.1");
		Assert.Equal("Level Failed", Text("title"));
		Assert.True(Constants.isGameLost);
		Assert.False(Active("hudItems") || Active("aim") || Active("hitSprite"));
		// A failed level keeps the stored level at 1.
		Assert.Equal(1, PreferenceManager.getLevelNumber());
	}

	[Fact]
	public void HudPanelsSlideIntoPlaceOneAfterAnother()
	{
		Play("gameplay", "wait 0.6");
		Transform stats = GameObject.Find("stats").transform, buttons = GameObject.Find("powerUpButtons").transform, items = Hud.gameItems.transform;
		// By 0.6 s the stats panel is in place at 5, and the others follow about 0.7 s apart:
		// buttons at 5, then game items at -5.
		Near(new Vector3(0, 5, 0), stats.position);
		Near(Vector3.zero, buttons.position);
		Run("wait 0.7");
		Near(new Vector3(0, 5, 0), buttons.position);
		Near(Vector3.zero, items.position);
		Run("wait 0.7");
		Near(new Vector3(0, -5, 0), items.position);
		Run("send Hud ZoomButtonPressed", "wait 1"); // the zoom hides hudItems: its panels slide out
		// Zooming hides hudItems, so its panels slide up to 20; unzooming brings them back.
		Near(new Vector3(0, 20, 0), stats.position);
		Near(new Vector3(0, 20, 0), buttons.position);
		Run("send Hud ZoomButtonPressed", "wait 1.5");
		Near(new Vector3(0, 5, 0), buttons.position);
	}

	[Theory]
	[InlineData(2, 2)]
	[InlineData(5, 1)]
	public void QueuedUnitsReturnWhenOneOfTheirKindDies(int id, int atOnce)
	{
		Quiet();
		EnemyScript first = Spawn(id);
		Spawn(id);
		// Only two spots exist for kinds 2 and 5, so a third spawn comes back null and is queued.
		Assert.Null(Spawn(id));
		EnemyScript soldier = Spawn(0);
		soldier.setDamage(soldier.health);
		// The soldier's death frees no spot of the queued kind.
		Assert.Equal(2, Units.Length);
		first.setDamage(first.health);
		// The jeep's queued unit takes the freed spot at once; kind 5's returns only after a
		// delay, and both reach 2 by 5.1 s.
		Assert.Equal(atOnce, Units.Length);
		Run("wait 5.1");
		Assert.Equal(2, Units.Length);
	}

	[Fact]
	public void EnemyIdsFollowTheLevelAndRunOutAtItsTotal()
	{
		PreferenceManager.setLevelNumber(3);
		// Built directly, with no scene, to read the id generator alone.
		AsLevelManager rules = new AsLevelManager();
		int[] ids = Enumerable.Range(0, 10).Select(i => rules.generateEnemyId()).ToArray();
		// Level 3's 10 units are drawn from ids 0, 1 and 2, and every one of the three appears.
		Assert.Equal(new[] { 0, 1, 2 }, ids.Distinct().OrderBy(i => i));
		// Once the level total is used up, -1 is returned.
		Assert.Equal(-1, rules.generateEnemyId());
	}

	[Theory]
	[InlineData(0, "KillShots", 4, "YOUR_ACHIEVEMENT_ID_5_TIME_KILL")]
	[InlineData(0, "KillShots", 5, null)]
	[InlineData(4, "TankKills", 9, "YOUR_ACHIEVEMENT_ID_TANK_10_KILLS")]
	public void AchievementsUnlockOnlyAt1_5_10And50(int id, string count, int before, string achievement)
	{
		PreferenceManager.IsEnemyTank = true;
		// The count stored before the kill, so the kill brings it to 5 or 6 kill shots, or 10 tank
		// kills.
		PlayerPrefs.SetInt(count, before);
		Quiet();
		EnemyScript unit = Spawn(id);
		unit.setDamage(unit.health);
		// At most one report is expected: 5 and 10 unlock an achievement, 6 does not.
		Assert.Equal(achievement == null ? null : "ReportProgress " + achievement + " 100", Social.Reported.SingleOrDefault());
	}

	[Fact]
	public void CircularPlaneHeadsRoundTheCentre()
	{
		Quiet();
		EnemyScript plane = Spawn(-1);
		plane.radius = 10;
		plane.startCircularPlaneMovement();
		Run("wait 0.1");
		// After 0.1 s on a circle of radius 10, the heading has turned to about 4 degrees.
		Assert.Equal(4, plane.transform.eulerAngles.y, 1);
	}

	[Fact]
	public void CommandoStopsFiringWhenKilled()
	{
		Quiet();
		GameObject go = new GameObject("Commando");
		// Kept inactive while components are added and wired, so the scripts' Awake and OnEnable,
		// which Unity defers for inactive objects, run only once the fields are set.
		go.SetActive(false);
		go.AddComponent<BoxCollider>();
		EnemyCommandoScript commando = go.AddComponent<EnemyCommandoScript>();
		commando.weapon = go.AddComponent<WeaponScript>();
		commando.healthScript = go.AddComponent<HealthScript>();
		commando.healthScript.bar = commando.gunObject = new GameObject("gun");
		commando.gunObject.transform.parent = go.transform;
		commando.animator = go.AddComponent<Animator>();
		commando.recycleDelay = 5;
		commando.moveSpeed = commando.rotationSpeed = 6;
		SPData spot = Manager.spawnPositionHandler.soldierSpawnPositions[0];
		go.transform.position = spot.startPos.position;
		go.SetActive(true);
		// Health 30 at the first soldier spot; 30 damage later kills it.
		commando.onSpawn(30, spot);
		Run("wait 6");
		Assert.True(Health < 100);

		commando.setDamage(30);
		float health = Health;
		Run("wait 4.5");
		// A dead commando stops firing, shows animator state 3, is tagged dead and pays 8 to 12.
		Assert.Equal(health, Health);
		Assert.Equal(3, commando.animator.GetInteger("State"));
		Assert.Equal("dead", go.tag);
		Assert.InRange(Constants.killBonus, 8, 12);
	}

	[Fact]
	public void EnemyListHoldsEachSpawnedUnitOnceAndRecyclesThem()
	{
		Quiet();
		EnemyScript soldier = Spawn(0);
		soldier.setDamage(soldier.health);
		Run("wait 2.1");
		// A killed soldier is recycled within 2.1 s and the same object is reused by the next
		// spawn.
		Assert.Same(soldier, Spawn(0));
		Spawn(2);
		// The list holds each unit once, the reused soldier and the jeep, and recycleAllEnemies
		// clears the field.
		Assert.Equal(2, Manager.getEnemyList().Count);
		Manager.recycleAllEnemies();
		Assert.Empty(Units);
	}
}
