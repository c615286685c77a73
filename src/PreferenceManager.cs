/*
 * Stores each piece of progress under a fixed PlayerPrefs key. Updaters read the current value
 * through its getter, apply the change and write the result straight back, so a stat that was
 * never saved changes from its default. Booleans are stored as 1 or 0, per-gun keys append the id
 * to a base name, and gun defaults come from the STATCONSTANTS tables at index id - 1. Updaters
 * accept any amount, negative included, and only the reload-time upgrade clamps its result.
 */
using UnityEngine;
using System;

/// <summary>
/// Everything the player keeps between runs, on PlayerPrefs. Each getter's default is the value a
/// new player starts with. Gun ids are 1-based, the STATCONSTANTS tables 0-based. A price of 0
/// means nothing has been bought yet.
/// </summary>
public static class PreferenceManager {

	public static bool IsEnemyTank {
		// Any stored int other than 1 reads as false.
		get { return PlayerPrefs.GetInt("IsEnemyTank", 0) == 1; }
		set { PlayerPrefs.SetInt("IsEnemyTank", value ? 1 : 0); }
	}

	// Progress

	public static int getLevelNumber(){
		return PlayerPrefs.GetInt("LevelNumber", 1);
	}

	public static void setLevelNumber(int level){
		PlayerPrefs.SetInt("LevelNumber", level);
	}

	public static bool getGameTutorialShowin(){
		return PlayerPrefs.GetInt("GameTutorialShown", 0) == 1;
	}

	public static void setGameTutorialShowin(bool shown){
		PlayerPrefs.SetInt("GameTutorialShown", shown ? 1 : 0);
	}

	public static bool getStoreTutorialShown(){
		return PlayerPrefs.GetInt("StoreTutorialShown", 0) == 1;
	}

	/// <summary>
	/// 1-based index of the heli's next start point.
	/// </summary>
	public static int getSpawn(){
		return PlayerPrefs.GetInt("Spawn", 1);
	}

	public static void setSpawn(int spawn){
		PlayerPrefs.SetInt("Spawn", spawn);
	}

	// Cash and gems (coins)

	public static int getPlayerCash(){
		return PlayerPrefs.GetInt("PlayerCash", 500);
	}

	public static void decrementPlayerCash(int amount){
		// There is no floor: taking 600 from the default 500 stores -100.
		PlayerPrefs.SetInt("PlayerCash", getPlayerCash() - amount);
	}

	public static void incrementPlayerCash(int amount){
		PlayerPrefs.SetInt("PlayerCash", getPlayerCash() + amount);
	}

	public static int getPlayerCoins(){
		return PlayerPrefs.GetInt("PlayerCoins", 20);
	}

	public static void decrementPlayerCoins(int amount){
		// Gems work the same way, with no floor below zero.
		PlayerPrefs.SetInt("PlayerCoins", getPlayerCoins() - amount);
	}

	// Helicopter

	public static int getPlayeHealth(){
		// PlayerScript reads this as the player's health in Awake and again in
		// updatePlayerDetails, so an upgrade written here shows on the next of those calls.
		return PlayerPrefs.GetInt("PlayerHealth", 100);
	}

	public static void UpdatePlayerHealth(int by){
		// From the default 100, UpdatePlayerHealth(25) stores 125.
		PlayerPrefs.SetInt("PlayerHealth", getPlayeHealth() + by);
	}

	public static int getPlayePower(){
		return PlayerPrefs.GetInt("PlayerPower", 99);
	}

	public static void UpdatePlayerPower(int by){
		PlayerPrefs.SetInt("PlayerPower", getPlayePower() + by);
	}

	// Special powers

	public static int getInvisiabilityLevel(){
		// PlayerScript adds this level to its 5-second base shield time, so the default level 1
		// gives a 6-second shield.
		return PlayerPrefs.GetInt("InvisiabilityLevel", 1);
	}

	public static void upgradeInvisiabilityLevel(int by){
		PlayerPrefs.SetInt("InvisiabilityLevel", getInvisiabilityLevel() + by);
	}

	public static int getAirStrikeLevel(){
		return PlayerPrefs.GetInt("AirStrikeLevel", 1);
	}

	public static void upgradeAirStrikeLevel(int by){
		PlayerPrefs.SetInt("AirStrikeLevel", getAirStrikeLevel() + by);
	}

	public static int getLaserLevel(){
		return PlayerPrefs.GetInt("LaserLevel", 1);
	}

	public static void upgradeLaserLevel(int by){
		PlayerPrefs.SetInt("LaserLevel", getLaserLevel() + by);
	}

	public static int getMinesLevel(){
		return PlayerPrefs.GetInt("MinesLevel", 1);
	}

	// Guns

	public static int getSelectedGun(){
		// Uses the same 1-based ids as the GunUnLocked, GunDamage and GunCapacity keys.
		return PlayerPrefs.GetInt("SelectedGun", 1);
	}

	public static void setSelectedGun(int id){
		PlayerPrefs.SetInt("SelectedGun", id);
	}

	public static bool getIsGunUnLocked(int id){
		// Gun 1 defaults to unlocked and every other id to locked, so one gun is usable before
		// anything is saved; id 2 uses the key GunUnLocked2.
		return PlayerPrefs.GetInt("GunUnLocked" + id, id == 1 ? 1 : 0) == 1;
	}

	public static void setIsGunUnLocked(int id, bool unlocked){
		PlayerPrefs.SetInt("GunUnLocked" + id, unlocked ? 1 : 0);
	}

	public static float getGunDamage(int id){
		// id - 1 indexes the table, so ids run from 1 to the table's length; gun 1 starts at
		// GunMinDamage[0].
		return PlayerPrefs.GetFloat("GunDamage" + id, STATCONSTANTS.GunMinDamage[id - 1]);
	}

	/// <summary>
	/// Rounded to 3 decimals so ten upgrade steps land on the maximum exactly (float sums of 0.8
	/// would stop at 19.999996).
	/// </summary>
	public static void upgradeGunDamage(int id, float by){
		PlayerPrefs.SetFloat("GunDamage" + id, (float)Math.Round(getGunDamage(id) + by, 3));
	}

	public static int getGunCapacity(int id){
		return PlayerPrefs.GetInt("GunCapacity" + id, STATCONSTANTS.GunMinCapacity[id - 1]);
	}

	/// <summary>
	/// Each numbered wrapper fixes the id at 1 to 4 and forwards to the private version that takes
	/// the id.
	/// </summary>
	public static float getAirGunReloadTime1(){
		return getAirGunReloadTime(1);
	}

	public static float getAirGunReloadTime2(){
		return getAirGunReloadTime(2);
	}

	public static float getAirGunReloadTime3(){
		return getAirGunReloadTime(3);
	}

	public static float getAirGunReloadTime4(){
		return getAirGunReloadTime(4);
	}

	public static void upgradeAirGunReloadTime1(){
		upgradeAirGunReloadTime(1);
	}

	public static void upgradeAirGunReloadTime2(){
		upgradeAirGunReloadTime(2);
	}

	public static void upgradeAirGunReloadTime3(){
		upgradeAirGunReloadTime(3);
	}

	public static void upgradeAirGunReloadTime4(){
		upgradeAirGunReloadTime(4);
	}

	static float getAirGunReloadTime(int id){
		// Reload time starts at the table's maximum and upgrades bring it down, so the unsaved
		// default is the slowest reload.
		return PlayerPrefs.GetFloat("AirGunReloadTime" + id, STATCONSTANTS.GunMaxReloadTime[id - 1]);
	}

	/// <summary>
	/// Each upgrade takes a tenth of the max-min range off, down to the minimum: 5, 4.6, ... 1.
	/// </summary>
	static void upgradeAirGunReloadTime(int id){
		float min = STATCONSTANTS.GunMinReloadTime[id - 1];
		float max = STATCONSTANTS.GunMaxReloadTime[id - 1];
		// The step depends only on the table range, so every upgrade takes off the same amount
		// whatever the current value.
		float time = getAirGunReloadTime(id) - (max - min) / STATCONSTANTS.TotalGunUpgrades;
		// A step that would go below min stores min instead, so upgrades past the last one leave
		// the time at the minimum.
		PlayerPrefs.SetFloat("AirGunReloadTime" + id, Mathf.Max(time, min));
	}

	public static int getAirGunRate1(){
		// Gun 1's rate defaults to baseGunRate[0], the same id - 1 offset that the other gun
		// tables use.
		return PlayerPrefs.GetInt("AirGunRate1", STATCONSTANTS.baseGunRate[0]);
	}

	public static int getAirGunRate2(){
		return PlayerPrefs.GetInt("AirGunRate2", STATCONSTANTS.baseGunRate[1]);
	}

	public static int getAirGunRate3(){
		return PlayerPrefs.GetInt("AirGunRate3", STATCONSTANTS.baseGunRate[2]);
	}

	public static int getAirGunRate4(){
		return PlayerPrefs.GetInt("AirGunRate4", STATCONSTANTS.baseGunRate[3]);
	}

	// Prices last paid; 0 until the first purchase

	public static int getGunPrice(int id){
		// Reads the key that setGunDamagePrice writes: GunDamagePrice followed by the id.
		return PlayerPrefs.GetInt("GunDamagePrice" + id, 0);
	}

	public static void setGunDamagePrice(int id, int price){
		PlayerPrefs.SetInt("GunDamagePrice" + id, price);
	}

	public static int getHealhPrice(){
		return PlayerPrefs.GetInt("HealthPrice", 0);
	}

	public static void setHealthPrice(int price){
		PlayerPrefs.SetInt("HealthPrice", price);
	}

	public static int getVoltPrice(){
		return PlayerPrefs.GetInt("VoltPrice", 0);
	}

	public static void setVoltPrice(int price){
		PlayerPrefs.SetInt("VoltPrice", price);
	}

	public static int getShieldPrice(){
		return PlayerPrefs.GetInt("ShieldPrice", 0);
	}

	public static void setShieldPrice(int price){
		PlayerPrefs.SetInt("ShieldPrice", price);
	}

	public static int getAirStrikePrice(){
		return PlayerPrefs.GetInt("AirStrikePrice", 0);
	}

	public static void setAirStrikePrice(int price){
		PlayerPrefs.SetInt("AirStrikePrice", price);
	}

	public static int getrocketPrice(){
		return PlayerPrefs.GetInt("RocketPrice", 0);
	}

	public static void setRocketPrice(int price){
		PlayerPrefs.SetInt("RocketPrice", price);
	}

	// Counts

	public static int getKillShots(){
		return PlayerPrefs.GetInt("KillShots", 0);
	}

	public static void upgradeKillShots(int by){
		PlayerPrefs.SetInt("KillShots", getKillShots() + by);
	}

	public static int getHeadShots(){
		return PlayerPrefs.GetInt("HeadShots", 0);
	}

	public static void upgradeHeadShots(int by){
		PlayerPrefs.SetInt("HeadShots", getHeadShots() + by);
	}

	public static int GetTankKills(){
		return PlayerPrefs.GetInt("TankKills", 0);
	}

	public static void IncTankKills(){
		PlayerPrefs.SetInt("TankKills", GetTankKills() + 1);
	}

	// XP

	public static int getPlayerXP(){
		return PlayerPrefs.GetInt("PlayerXP", 0);
	}

	public static void updatePlayerXP(int xp){
		// Adds to a running total. The XP level is stored under its own key and rises only through
		// incrementXpLevel; nothing here derives it from the total.
		PlayerPrefs.SetInt("PlayerXP", getPlayerXP() + xp);
	}

	public static int getXpLevel(){
		return PlayerPrefs.GetInt("XpLevel", 0);
	}

	public static void incrementXpLevel(){
		PlayerPrefs.SetInt("XpLevel", getXpLevel() + 1);
	}
}
