/*
 * Runs a level's enemy waves in a Unity scene. startSpawning resets the level counters and starts
 * spawnRoutine, which draws enemy ids from AsLevelManager every few seconds and sends each id to a
 * vehicle, ground-gun or soldier spawner. Each spawner claims a free position from
 * SpawnPositionHandler, takes an object from its pool and registers it in enemyList. When no
 * position is free, the type waits in a queue for its category, and OnEnemyKilled drains that
 * queue as enemies of the same category die. When the remaining-unit count reaches zero, the
 * routine spawns the boss or raises OnLevelCompleted.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class EnemySpawnManager : MonoBehaviour {

    private const float COMMON_SPAWN_POINT = 50f;
    /// <summary>
    /// Seconds between a ground gun's death and the spawn of the next queued ground gun, applied
    /// through Invoke in OnEnemyKilled.
    /// </summary>
    private const float GROUND_GUN_DELAY = 5f;
    /// <summary>
    /// Enemy count for the tutorial: startSpawning sets the totals to it, and tutorialSpawnRoutine
    /// spawns this many soldiers at spots 0 to 3.
    /// </summary>
    private const int TUTORIAL_ENEMIES = 4;

    /// <summary>
    /// Raised when a level ends without a boss, from spawnRoutine or tutorialLevelComplete; it is
    /// static, so listeners subscribe on the class.
    /// </summary>
    public static event Action OnLevelCompleted;
    /// <summary>
    /// Seconds spawnRoutine waits after the last unit is gone before it spawns the boss or raises
    /// OnLevelCompleted.
    /// </summary>
    public float levelCompleteOrBossShowDelay;
    public GameObject LevelCompleteFailPrefab;

    private float mBulletsTimerFistStart;

    /// <summary>
    /// Seconds before the first regular spawn, and between tutorial spawns.
    /// </summary>
    private float mStartSpawnDelay = 2f;
    private int mTanksDestroyed;
    private int mCoptersDestroyed;
    private int mSoldiersDestroyed;
    private int mTotalKillBonus;
    private int mEnemyCountTutorial;
    private float mPlayerHealth;

    private float mGrenadeNextActiveTime = 0.05f;
    private AsLevelManager asLevelManagerScript;
    /// <summary>
    /// Holds each enemy spawned through addToList; recycleAllEnemies walks it and refreshList
    /// empties it.
    /// </summary>
    private List<EnemyScript> enemyList;
    private int tutorialEnemyCounter;
    private List<string> subsets;

    private int[] spawnDirections;
    private string combinationString;

    /// <summary>
    /// Seconds between spawnRoutine iterations; it starts at 1 and is re-rolled only while the game
    /// isn't paused.
    /// </summary>
    private float spawnTimer = 1f;
    private int pointCounter = 0;
    /// <summary>
    /// Set by startSpawning on odd-numbered levels above 7 and cleared by spawnEnemy once the plane
    /// is out.
    /// </summary>
    private bool isPlaneLevel = false;

    public GameObject[] tutorialPoints;

    public EnemySoldierScript soldierPrefab;
    public EnemyRocketSoldierScript rocketSoldierPrefab;

    //Vehicle Pool Prefabs
    public EnemyTankScript tankPrefab;
    public EnemyJeepScript jeepPrefab;
    public EnemyRocketJeepScript rocketJeepPrefab;

    public AAGunScript aaGunPrefab;
    public SAMScript samPrefab;
    public EnemyPlaneScript planePrefab;
    public BossTankScript bossPrefab;

    private bool isKillShotShark;

    public Transform bossSpawnPoint;
    public SpawnPositionHandler spawnPositionHandler;

    /// <summary>
    /// Holds enemies whose spawn found no free position, one queue per category; an entry keeps
    /// only the enemy type, so its later spawn draws a fresh position.
    /// </summary>
    private Queue<EnemyData> enemySoldierQueue;
    private Queue<EnemyData> enemyTankQueue;
    private Queue<EnemyData> enemyGroundGunQueue;

    /// <summary>
    /// Subscribes to the static kill event while enabled; OnDisable removes the handler so a
    /// disabled manager gets no kill callbacks.
    /// </summary>
    void OnEnable()
    {
        EnemyScript.OnEnemyKilledSpawnManager += OnEnemyKilled;
    }

    void OnDisable()
    {
        EnemyScript.OnEnemyKilledSpawnManager -= OnEnemyKilled;
    }

    void Awake()
    {
        enemySoldierQueue = new Queue<EnemyData>();
        enemyTankQueue = new Queue<EnemyData>();
        enemyGroundGunQueue = new Queue<EnemyData>();

        asLevelManagerScript = new AsLevelManager();
        subsets = Methods.generateSubset("0123");
        // Sets gravity for the whole physics scene, not just for this manager's objects.
        Physics.gravity = new Vector3(0, -9.80f, 0);
        enemyList = new List<EnemyScript>();
        savePoints();
        // Pools for the regular types are built here; the boss pool is built only by
        // startSpawning, and only on boss levels.
        createPools();

        pointCounter = 0;
    }

    void savePoints()
    {
    }

    /// <summary>
    /// Start Spawning.
    /// You can call this function from another script.
    /// </summary>
    public void startSpawning()
    {
        // A level's counters start again with the level.
        Constants.totalSpawn = Constants.killBonus = Constants.HeadShots = 0;
        Constants.isKillShot = false;

        // The boss pool must exist before spawnBoss runs, and spawnRoutine calls spawnBoss only on
        // boss levels.
        if (asLevelManagerScript.IsBossLevel())
        {
            ObjectPool.CreatePool<BossTankScript>(bossPrefab, 1);
        }

        // While the tutorial flag is false, only the totals are set and spawnRoutine isn't started
        // on this branch; tutorial spawns start from onTutorialSpawning.
        if (!(PreferenceManager.getGameTutorialShowin()))
        {
            Constants.totalEnemies = TUTORIAL_ENEMIES;
            LMC.g_enemyUnitsRemaining = TUTORIAL_ENEMIES;
        } 
        else
        {
            LMC.g_enemyUnitsRemaining = asLevelManagerScript.getTotalEnemies();

            int lvlNumber = PreferenceManager.getLevelNumber();

            // Example: level 9 gets a plane because it is above 7 and odd; levels 7 and 10 don't.
            if (lvlNumber > 7 && lvlNumber % 2 == 1)
            {
                //+ 1 for Plane level
                LMC.g_enemyUnitsRemaining += 1;
                isPlaneLevel = true;
            }
            // Copied after the plane increment, so the total includes the plane.
            Constants.totalEnemies = LMC.g_enemyUnitsRemaining;

            StartCoroutine("spawnRoutine");
        }

        Constants.getHud().updateHUD();
    }

    //function to create object pools dynamically at runtime
    private void createPools()
    {
        ObjectPool.CreatePool<EnemySoldierScript>(soldierPrefab, 5);
        ObjectPool.CreatePool<EnemyRocketSoldierScript>(rocketSoldierPrefab, 3);
        ObjectPool.CreatePool<EnemyTankScript>(tankPrefab, 2);
        ObjectPool.CreatePool<EnemyJeepScript>(jeepPrefab, 2);
        ObjectPool.CreatePool<EnemyRocketJeepScript>(rocketJeepPrefab, 2);
        ObjectPool.CreatePool<AAGunScript>(aaGunPrefab, 1);
        ObjectPool.CreatePool<SAMScript>(samPrefab, 1);
        ObjectPool.CreatePool<EnemyPlaneScript>(planePrefab, 1);
    }

    public void spawnTutorialSharks(int quantity, bool isKillShot)
    {
        Constants.isTutorialKillShot = isKillShot;

        int counter = 0;

        for (int i = 0; i < quantity; ++i)
        {
            if (counter >= tutorialPoints.Length)
            {
                counter = 0;
            }

            Vector3 pos = tutorialPoints[counter].transform.position;
            counter++;
        }
    }

    public void onTutorialSpawning()
    {
        StartCoroutine("tutorialSpawnRoutine");
    }

    public void tutorialLevelComplete()
    {
        if (OnLevelCompleted != null)
            OnLevelCompleted();
    }

    public void spawnBoss()
    {
        // Spawns the boss at bossSpawnPoint with health from the level manager; it joins enemyList
        // so recycleAllEnemies can reach it.
        BossTankScript boss = bossPrefab.Spawn(bossSpawnPoint.position);
        boss.onTankSpawn(asLevelManagerScript.getBossHealth());
        addToList(boss);
    }

    #region Coroutines

    /// <summary>
    /// Spawns the tutorial soldiers one by one at soldier spots 0, 1, ..., holding while the
    /// tutorial pauses spawning; the level completes once none remain.
    /// </summary>
    IEnumerator tutorialSpawnRoutine()
    {
        for (tutorialEnemyCounter = 0; tutorialEnemyCounter < TUTORIAL_ENEMIES; tutorialEnemyCounter++)
        {
            yield return new WaitForSeconds(mStartSpawnDelay);
            while (Constants.isTutorialSpawningPaused)
                yield return null;
            spawnSoldierCustom(0, tutorialEnemyCounter);
        }

        while (LMC.g_enemyUnitsRemaining > 0)
            yield return null;

        tutorialLevelComplete();
    }

    IEnumerator spawnRoutine()
    {
        yield return new WaitForSeconds(mStartSpawnDelay);

        // The loop ends only when LMC.g_enemyUnitsRemaining drops to zero, and the count isn't
        // changed here.
        while (LMC.g_enemyUnitsRemaining > 0)
        {
            // While paused nothing spawns and spawnTimer keeps its last value, so the loop checks
            // again after the previous interval.
            if (!Methods.isPaused())
            {
                int id = asLevelManagerScript.generateEnemyId();
                // An id of -1 from the level manager skips this tick without a spawn.
                if (id != -1)
                {
                    spawnEnemy(id);
                }

                // Dividing 300..550 by 100 gives intervals of about 3.0 to 5.5 seconds; for
                // example, 425 gives 4.25 s.
                spawnTimer = Methods.getRandomNumber(300, 550) / 100f;
            }

            yield return new WaitForSeconds(spawnTimer);
        }

        yield return new WaitForSeconds(levelCompleteOrBossShowDelay);

        // Boss levels end with the boss instead of raising OnLevelCompleted here.
        if (asLevelManagerScript.IsBossLevel())
        {
            spawnBoss();
        } else {

            // The null check skips raising the event when nothing is subscribed.
            if (OnLevelCompleted != null)
                OnLevelCompleted();

        }

    }

    #endregion

    private void spawnSharks(int pType)
    {
    }

    private void spawnEnemy(int id)
    {
        // Ids 2, 3 and 4 go to vehicles, 5 and 6 go to ground guns, and any other id goes to
        // spawnSoldier.
        if (isVehicle(id))
        {
            spawnVehicle(id);
        }
        else if (isGroundGun(id))
        {
            spawnGroundGun(id);
        } else
        {
            spawnSoldier(id);
        }

        // The plane spawns once, after more than 10 spawns in the level, and clearing isPlaneLevel
        // stops any repeat; a queued enemy that respawns later can also trigger it.
        if (Constants.totalSpawn > 10 && isPlaneLevel)
        {
            spawnPlane();
            isPlaneLevel = false;
        }
    }

    public bool isVehicle(int id)
    {
        return (id == 4 || id == 3 || id == 2);
    }

    public bool isGroundGun(int id)
    {
        return (id == 5 || id == 6);
    }

    private void spawnVehicle(int type)
    {
        SPData spData = spawnPositionHandler.getVehicleSpawnPosition();

        // When no vehicle position is free, the type waits in enemyTankQueue until a vehicle dies
        // and OnEnemyKilled retries it.
        if (spData == null)
        {
            EnemyData data = new EnemyData(type);
            enemyTankQueue.Enqueue(data);
            return; //No position available
        } 
        
        // Marking the position as taken keeps the next vehicle spawn from getting it.
        spData.isFree = false;

        // A vehicle that drives toward lower z is turned 180 degrees about y; otherwise it faces
        // +z. For example, start z 40 and target z 10 give 180.
        float angle = Methods.Sign(spData.targetPos.position.z - spData.startPos.position.z) == -1f ? 180f : 0f;

        switch (type)
        {
            // Type 4 is the tank; types 2 and 3 are the two jeep kinds, each with its own health
            // entry.
            case 4:
                {
                    EnemyTankScript tank = ObjectPool.Spawn(tankPrefab, spData.startPos.position, Quaternion.Euler(0, angle, 0));
                    tank.onTankSpawn(asLevelManagerScript.getEnemyHealth(Constants.EnemyId.VEHICLE), spData);
                    addToList(tank);
                    break;
                }
            case 2:
                {
                    EnemyJeepScript jeep = ObjectPool.Spawn(jeepPrefab, spData.startPos.position, Quaternion.Euler(0, angle, 0));
                    jeep.onJeepSpawn(asLevelManagerScript.getEnemyHealth(Constants.EnemyId.GUNTRUCK), spData);
                    addToList(jeep);
                    break;
                }
            case 3:
                {
                    EnemyRocketJeepScript jeep = ObjectPool.Spawn(rocketJeepPrefab, spData.startPos.position, Quaternion.Euler(0, angle, 0));
                    jeep.onJeepSpawn(asLevelManagerScript.getEnemyHealth(Constants.EnemyId.ROCKETTRUCK), spData);
                    addToList(jeep);
                    break;
                }
        }
    }

    private void spawnPlane()
    {
        // The plane takes its position without a null check, and it has no queue to fall back on.
        SPData spData = spawnPositionHandler.getPlaneSpawnPosition();

        float angle = Methods.Sign(spData.targetPos.position.z - spData.startPos.position.z) == -1f ? 180f : 0f;

        EnemyPlaneScript plane = ObjectPool.Spawn(planePrefab, spData.startPos.position, Quaternion.Euler(0, 0, 0));
        plane.onPlaneSpawn(asLevelManagerScript.getEnemyHealth(Constants.EnemyId.SAM), spData);
        addToList(plane);
    }

    private void spawnSoldier(int type)
    {
        // Soldiers take any free soldier position; when none is free, the type joins
        // enemySoldierQueue for OnEnemyKilled to retry.
        SPData spData = spawnPositionHandler.getSoldierSpawnPosition();

        if (spData == null)
        {
            EnemyData data = new EnemyData(type);
            enemySoldierQueue.Enqueue(data);
            return; //No position available
        }

        spData.isFree = false;

        // Type 0 is the plain soldier and type 1 is the rocket soldier.
        switch (type)
        {
            case 0:
                {
                    EnemySoldierScript soldier = ObjectPool.Spawn(soldierPrefab, spData.startPos.position);
                    soldier.onSoldierSpawn(asLevelManagerScript.getEnemyHealth(Constants.EnemyId.SOLDIER), spData);
                    addToList(soldier);
                    break;
                }
            case 1:
                {
                    EnemyRocketSoldierScript soldier = ObjectPool.Spawn(rocketSoldierPrefab, spData.startPos.position);
                    soldier.onRocketSoldierSpawn(asLevelManagerScript.getEnemyHealth(Constants.EnemyId.ROCKETSOLDIER), spData);
                    addToList(soldier);
                    break;
                }
        }
    }

    public void spawnSoldierCustom(int type, int posId)
    {
        // Asks for the soldier spot with index posId; the tutorial passes 0 to 3 in order.
        SPData spData = spawnPositionHandler.getSoldierSpawnPosition(posId);

        // A queued entry keeps only the type, so its retry through spawnEnemy uses any free
        // position from spawnSoldier, not posId.
        if (spData == null)
        {
            EnemyData data = new EnemyData(type);
            enemySoldierQueue.Enqueue(data);
            return; //No position available
        }

        spData.isFree = false;

        switch (type)
        {
            case 0:
                {
                    EnemySoldierScript soldier = ObjectPool.Spawn(soldierPrefab, spData.startPos.position);
                    soldier.onSoldierSpawn(asLevelManagerScript.getEnemyHealth(Constants.EnemyId.SOLDIER), spData);
                    addToList(soldier);
                    break;
                }
            case 1:
                {
                    EnemyRocketSoldierScript soldier = ObjectPool.Spawn(rocketSoldierPrefab, spData.startPos.position);
                    soldier.onRocketSoldierSpawn(asLevelManagerScript.getEnemyHealth(Constants.EnemyId.ROCKETSOLDIER), spData);
                    addToList(soldier);
                    break;
                }
        }
    }

    private void spawnGroundGun(int type)
    {
        // Ground guns have their own queue, and their retry waits GROUND_GUN_DELAY after a ground
        // gun dies.
        SPData spData = spawnPositionHandler.getGroundGunSpawnPosition();

        if (spData == null)
        {
            EnemyData data = new EnemyData(type);
            enemyGroundGunQueue.Enqueue(data);
            return; //No position available
        }

        spData.isFree = false;

        switch (type)
        {
            // Type 5 is the AA gun and type 6 is the SAM.
            case 5:
                {
                    AAGunScript aagun = ObjectPool.Spawn(aaGunPrefab, spData.startPos.position);
                    aagun.onAAGunSpawn(asLevelManagerScript.getEnemyHealth(Constants.EnemyId.AAGUN), spData);
                    addToList(aagun);
                    break;
                }
            case 6:
                {
                    SAMScript sam = ObjectPool.Spawn(samPrefab, spData.startPos.position);
                    sam.onSAMSpawn(asLevelManagerScript.getEnemyHealth(Constants.EnemyId.SAM), spData);
                    addToList(sam);
                    break;
                }
        }
    }

    /// <summary>
    /// Each spawned enemy goes in the list once; pooled enemies come back as the same object.
    /// </summary>
    private void addToList(EnemyScript enemy)
    {
        if (!enemyList.Contains(enemy))
            enemyList.Add(enemy);
    }

    /// <summary>
    /// Clear the list
    /// </summary>
    public void refreshList()
    {
        // This only drops the references and leaves pooled objects as they are, so
        // recycleAllEnemies must run before it to return them to their pools.
        this.enemyList.Clear();
    }

    /// <summary>
    /// Return enemyList
    /// </summary>
    /// <returns></returns>
    public List<EnemyScript> getEnemyList()
    {
        // Returns the manager's own list rather than a copy, so a caller's changes alter it.
        return this.enemyList;
    }

    /// <summary>
    /// Returns each active listed enemy to its pool and skips inactive ones, which are already
    /// recycled; the list itself is kept.
    /// </summary>
    public void recycleAllEnemies()
    {
        for (int i = 0; i < this.enemyList.Count; i++)
        {
            if (enemyList[i].gameObject.activeSelf)
                enemyList[i].Recycle();
        }
    }

    public AsLevelManager getLevelManager()
    {
        return asLevelManagerScript;
    }

    /// <summary>
    /// Each kill frees a spot in its category, so one queued enemy of the same category is retried;
    /// a retry that still finds no spot goes back into its queue.
    /// </summary>
    void OnEnemyKilled(Constants.EnemyType type)
    {

        switch (type)
        {
            case Constants.EnemyType.SOLDIER:
                if (enemySoldierQueue.Count > 0)
                {
                    EnemyData item = enemySoldierQueue.Dequeue();
                    spawnEnemy(item.type);
                }
                break;
            case Constants.EnemyType.VEHICLE:
                if (enemyTankQueue.Count > 0)
                {
                    EnemyData item = enemyTankQueue.Dequeue();
                    spawnEnemy(item.type);
                }
                break;
            case Constants.EnemyType.GROUNDGUN:
                // Ground guns are retried after a delay rather than at once; each kill schedules
                // its own call, so two kills give two dequeues.
                Invoke("groundGunSpawn", GROUND_GUN_DELAY);
                break;
        }

    }

    /// <summary>
    /// Called by name through Invoke from OnEnemyKilled; with an empty queue the call does nothing.
    /// </summary>
    void groundGunSpawn()
    {
        if (enemyGroundGunQueue.Count > 0)
        {
            EnemyData item = enemyGroundGunQueue.Dequeue();
            spawnEnemy(item.type);
        }
    }

}
