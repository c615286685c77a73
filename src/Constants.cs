/*
 * Shared static game state read and written across scripts: the enemy type and id enums, the scene
 * enum, damage values, flags and counters. getHud finds the HUD script by tag.
 */
using UnityEngine;

public class Constants {

	public enum EnemyType { SOLDIER, VEHICLE, GROUNDGUN }
	/// <summary>
	/// The order of EnemyId matches the indexes of AsLevelManager's baseHealth table, ids 0 to 6.
	/// </summary>
	public enum EnemyId { SOLDIER, ROCKETSOLDIER, GUNTRUCK, ROCKETTRUCK, VEHICLE, AAGUN, SAM }
	public enum Android_Scene { MENU, LOADING, GAMEPLAY, STORE, STORE_GUNUPGRADE, STORE_SHIPUPGRADE, STORE_SPECIALUPGRADE }

	public static int LASER_DAMAGE = 100;
	public static int AIRSTRIKE_DAMAGE = 100;
	public static int HeadShotDamage = 10;

	public static Android_Scene Current_Scene;
	public static Android_Scene prevScene;
	public static Android_Scene beforePlusScene;

	public static bool isContinousFire = true;
	public static bool IsFirstTime = true;
	public static bool isZoom;
	public static bool ZoomPressed;
	public static bool isIntro;
	public static bool isKillShot;
	public static bool isTutorialKillShot;
	public static bool isTutorialSpawningPaused;
	public static bool isGameOver;
	public static bool isGameLost;
	public static bool StoreFromMenu;
	public static bool isEnergyBarTweening;
	public static bool isWeaponShowing;
	public static bool isFromCashBought;
	public static bool CashSelected;

	public static int Bullet_Fired;
	public static int HeadShots;
	public static int killBonus;
	public static int killCountTank;
	public static int totalEnemies;
	public static int totalSpawn;

	public static string NEW_UNIT_NAME = "";
	public static string EventStringStore = "";

	/// <summary>
	/// Searches by tag on each call. In Unity the search returns null when no active object is
	/// tagged Hud, so GetComponent would then throw.
	/// </summary>
	public static HudScript getHud(){
		return GameObject.FindGameObjectWithTag("Hud").GetComponent<HudScript>();
	}
}
