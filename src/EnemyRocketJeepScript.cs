/*
 * A jeep subclass adding nothing; it spawns through onJeepSpawn.
 */
using UnityEngine;

public class EnemyRocketJeepScript : EnemyJeepScript {
}
