/*
 * Holds the static count of enemy units still left in the level.
 */
using UnityEngine;

public class LMC {

	public static int g_enemyUnitsRemaining;
}
