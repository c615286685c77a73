/*
 * Static balance tables for guns, upgrades, bonuses and the ship, plus XP helpers that read and
 * write PreferenceManager. Kill XP is 10 per normal kill and 20 per headshot. Level thresholds
 * grow with the square of the level, and updateXpLevel raises the level at most one step per call
 * before submitting total XP to the leaderboard.
 */
using UnityEngine;

public class STATCONSTANTS
{
	public const int POWER_REFILL_PRICE = 1;
	public const int HEALTH_REFILL_PRICE = 1;

	public const float MAX_POWER = 100;
	public const float MAX_HEALTH = 100;
	public const int PRIMARY_POWER = 33;
	public const int INTERMEDIATE_POWER = 66;
	public const int ADVANCED_POWER = 99;
	public const int LV_POWER_PRIMARY = 1;
	public const int LV_POWER_INTERMEDIATE = 6;
	public const int LV_POWER_ADVANCED = 12;
	public const int MINES_LV1_DAMAGE = 12;
	public const int MINES_LV2_DAMAGE = 18;
	public const int MINES_LV3_DAMAGE = 24;
	public const int BONUS_COPTER_MIN=17;
	public const int BONUS_COPTER_MAX=20;
	public const int BONUS_SOLDIER_MIN=5;
	public const int BONUS_SOLDIER_MAX=7;
	public const int BONUS_TANK_MIN=10;
	public const int BONUS_TANK_MAX=16;
	public const int BONUS_COMANDER_MIN=8;
	public const int BONUS_COMANDER_MAX=12;
	public const int BONUS_LEVEL_COMPLETION=2;
	public const int BONUS_GOOD_HEALTH=2;
	public const int BONUS_BOSS_LEVEL=4;
	public const int MIN_LIMIT=500;
	public const int MAX_LIMIT=700;
	public const float DIVIDER=1000.0f;

	public const int TOTAL_GUNS = 8;
	public const int BASE_GRENADE_GUN_RATE = 10;
	public const int BASE_RELOAD_MULTIPLIER = 100;

	/// <summary>
	/// Per-gun arrays are indexed from 0; eight-entry tables match TOTAL_GUNS and gunNames, e.g.
	/// gunCoinPrice[2] is 76, while several tables below hold four or five entries.
	/// </summary>
	public static readonly int[] gunCoinPrice = new[] { 0, 35, 76, 140, 250, 400, 650, 850 };

	public static readonly float[] GunRateUpgrade = new[] { 1f, 1.75f, 2.5f, 3.25f};
	public static readonly float[] GunRateBasePrice = new[] { 600f, 800f, 1200f, 1400f, 1600f, 1800f, 2000f, 2200f };
	public static readonly float[] GunRatePriceStep = new[] { 310f, 420f, 535f, 680f, 790f, 900f, 1010f, 1120f  };
	public static readonly int[] GunLevelStep = new[] { 1, 2, 3, 4, 5, 6, 7, 8};

	public static readonly string[] gunNames = new[]{
		"Single Machine Gun",
		"Double Machine Gun",
		"Vicker M2",
		"Double Barrel Ultimate",
		"Special Laser",
		"Special Mini",
		"Special Launcher",
		"Special ShotGun"
	};
	public static readonly string[] specialNames= new[]{
		"Shield Life Time",
		"AirStrike Power",
		"Laser Damage"
	};
	public static readonly float[] GunMinReloadTime = new[] { 1f, 1f, 1f, 1f };
	public static readonly float[] GunMaxReloadTime = new[] { 5f, 5f, 5f, 5f };



	/// <summary>
	/// Each gun's max rate equals the next gun's min, e.g. index 0 max and index 1 min are both 12;
	/// the damage tables follow the same pattern.
	/// </summary>
	public static readonly float[] GunMinRateOfFire = new[] { 6f, 12f, 20f, 28f, 34f, };
	public static readonly float[] GunMaxRateOfFire = new[] { 12f, 20f, 28f, 34f, 42f };
	public static readonly float[] GunRateOfFireBasePrice = new[] { 600f, 800f, 1200f, 1400f};
	public static readonly float[] GunRateOfFirePriceStep = new[] { 310f, 420f, 535f, 680f };
	public static readonly float rateOfFireStep = 0.25f;


	public static readonly float[] GunMinDamage = new[] { 6f, 12f, 20f, 28f, 34f, 42f, 50f, 58f };
	public static readonly float[] GunMaxDamage = new[] { 12f, 20f, 28f, 34f, 42f, 50f, 58f, 66f };
	public static readonly int[] GunDamageBasePrice = new[] { 250, 800, 2500, 8500, 11000, 13500, 16000, 18500 };
	public static readonly float[] GunDamagePriceStep = new[] { 1.5f, 1.4f, 1.3f, 1.2f,1.1f,1.2f,1.2f,1.2f };


	public static readonly float damageStep = 0.25f;

	/// <summary>
	/// Each gun's max capacity is twice its min, e.g. 45 and 90 at index 2.
	/// </summary>
	public static readonly int[] GunMinCapacity = new[] { 30, 40, 45, 50, 50, 50, 50, 50 };
	public static readonly int[] GunMaxCapacity = new[] { 60, 80, 90, 100, 100, 100, 100, 100 };
	public static readonly float[] GunCapacityBasePrice = new[] { 600f, 800f, 1200f, 1400f };
	public static readonly float[] GunCapacityPriceStep = new[] { 310f, 420f, 535f, 680f };
	public static readonly int capacityStep = 1;


	public static readonly float TotalGunUpgrades = 10.0f;

	public static readonly float ShipBaseStability = 5;
	public static readonly float ShipMinStability = 0.4f;
	public static readonly float ShipStabilityStep = 0.2f;
	public static readonly float ShipStabilityBasePrice = 500;
	public static readonly float ShipStabilityPriceStep = 300;
	public static readonly int XP_PER_SIMPLEKILL=10;
	public static readonly int XP_PER_HEADSHOT=20;
	/// <summary>
	/// XP level thresholds are this times the square of the next level number.
	/// </summary>
	static readonly int XP_MULTIPLIER = 100;

		
	public static readonly int[] GunUnlockXp = new[] { 0, 1000, 1500, 2000 };
	public static readonly int[] GunUnlockDiamonds = new[] { 0 , 20, 30, 40 };


	public static readonly int[] baseGunRate = new[] { 20, 35, 45, 55 };
	public static readonly int[] gunAttack = new[] { 6, 10, 16, 24, 32 };

	public static void calculateAndSaveXp(int simpleKills,int headshots)
	{
		// E.g. 3 kills and 2 headshots give 3*10 + 2*20 = 70 XP.
		int xp=(simpleKills*XP_PER_SIMPLEKILL)+(headshots*XP_PER_HEADSHOT);
		PreferenceManager.updatePlayerXP(xp);

	}
	public static int getCurrentMaxXp()
	{
		int xpLevel = PreferenceManager.getXpLevel ();
		// Threshold for leaving the current level: level 0 gives 100, level 2 gives 900.
		return (xpLevel+1) * (xpLevel+1) * XP_MULTIPLIER;
	}
	public static int getPrevMaxXp()
	{
		int xpLevel = PreferenceManager.getXpLevel ()-1;
		// The previous level's threshold; at level 0 it is 0 * 0 * 100 = 0.
		return (xpLevel+1) * (xpLevel+1) *XP_MULTIPLIER;
	}

	public static void updateXpLevel()
	{
		int playerXp = PreferenceManager.getPlayerXP ();
		int currentMaxXp = getCurrentMaxXp ();
		// One check per call, so XP past several thresholds raises the level only once each time.
		if(playerXp >=currentMaxXp )
		{
			PreferenceManager.incrementXpLevel ();
		}
		// Total XP is submitted whether or not the level rose.
		PlayServicesManager.SubmitScore (PreferenceManager.getPlayerXP(),PlayServicesManager.LEADERBOARD_ID_XP);
	}
}
