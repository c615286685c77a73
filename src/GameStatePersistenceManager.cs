/*
 * Fetches the energy singleton once in its static constructor, and its level-start callback spends
 * one level's energy through it.
 */
using UnityEngine;

public class GameStatePersistenceManager
{
    private static GameEnergyManager GameEnergyManagerInstance;

    static GameStatePersistenceManager()
    {
        GameEnergyManagerInstance = GameEnergyManager.GetInstance();
    }

    private static void LevelStartCallbackFunction()
    {
        GameEnergyManagerInstance.ConsumeLevelEquivalentEnergy();
    }
}
