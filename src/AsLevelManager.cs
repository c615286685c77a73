using UnityEngine;

/// <summary>
/// Level rules from the stored level number n: how many enemies, which kinds, their health, and
/// whether a boss comes at the end.
/// </summary>
public class AsLevelManager {

	/// <summary>
	/// Indexed by Constants.EnemyId: SOLDIER, ROCKETSOLDIER, GUNTRUCK, ROCKETTRUCK, VEHICLE, AAGUN, SAM.
	/// </summary>
	static readonly float[] baseHealth = new[] { 20f, 30f, 60f, 70f, 150f, 100f, 120f };

	private int enemiesGenerated;

	int getLevel(){
		return PreferenceManager.getLevelNumber();
	}

	/// <summary>
	/// 4 + 2n: level 1 has 6 enemies, level 5 has 14.
	/// </summary>
	public int getTotalEnemies(){
		return 4 + 2 * getLevel();
	}

	public bool IsBossLevel(){
		return getLevel() % 5 == 0;
	}

	/// <summary>
	/// Level n draws from ids 0..n-1 (all seven from level 7); -1 once the level's total has been
	/// handed out.
	/// </summary>
	public int generateEnemyId(){
		if(enemiesGenerated >= getTotalEnemies())
			return -1;
		enemiesGenerated++;
		return Methods.getRandomNumber(0, Mathf.Min(getLevel() - 1, 6));
	}

	/// <summary>
	/// Base health grows 10% a level: a soldier has 20 at level 1 and 38 at level 10.
	/// </summary>
	public float getEnemyHealth(Constants.EnemyId id){
		return baseHealth[(int)id] * (1 + 0.1f * (getLevel() - 1));
	}

	public int getBossHealth(){
		return 1000 + 100 * getLevel();
	}
}
