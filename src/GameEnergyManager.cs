/*
 * Keeps the player's energy for starting levels in one lazily created instance that works through
 * the persisted Energy object. Each method that changes energy reloads Energy, edits CurrentEnergy
 * and saves straight away, so each change builds on the stored value. getCurrentEnergy reads
 * without loading and returns whatever was last loaded.
 */
using UnityEngine;
using System;

public class GameEnergyManager
{
    private static GameEnergyManager INSTANCE;
    private GameEnergyManager() { }

    /// <summary>
    /// The cost of one level, and the least energy isEnergyAvailable accepts.
    /// </summary>
    public static int PER_LEVEL_ENERGY_CONSUMPTION = 10;
    public static int ENERGY_LEVEL_INCREMENT = 2;
    public static int MAX_ENERGY = 100;

    public static GameEnergyManager GetInstance()
    {
        if(INSTANCE == null)
        {
            INSTANCE = new GameEnergyManager();
        }

        return INSTANCE;
    }

    public void ConsumeLevelEquivalentEnergy()
    {
        Energy.Load();
        // The result isn't floored at zero; with 15 stored, one call leaves 5.
        Energy.GetInstance().CurrentEnergy -= PER_LEVEL_ENERGY_CONSUMPTION;
        Energy.Save();
    }

    public void UpdateTimeStamp()
    {
        Energy.Load();
        Energy.GetInstance().LastTimeStampTicks = DateTime.Now.Ticks;
        Energy.Save();
    }

    public void EnergyIncrement()
    {
        Energy.Load();
        // Adds 2 with no cap; MAX_ENERGY bounds only fillFullEnergy and the clamped percentage.
        Energy.GetInstance().CurrentEnergy += ENERGY_LEVEL_INCREMENT;
        Energy.Save();
    }

    public int getCurrentEnergy()
    {
        return Energy.GetInstance().CurrentEnergy;
    }

    public bool isEnergyAvailable()
    {
        Energy.Load();
        // With 15 stored this returns true; once a level's cost leaves 5, it returns false.
        return Energy.GetInstance().CurrentEnergy >= PER_LEVEL_ENERGY_CONSUMPTION;
    }

    public float getEnergyInPercent()
    {
        // Share of MAX_ENERGY, kept within 0..1 for the bar's scale: 70 gives 0.7.
        Energy.Load();
        return Mathf.Clamp01((float)Energy.GetInstance().CurrentEnergy / MAX_ENERGY);
    }

    public void fillFullEnergy()
    {
        Energy.Load();
        Energy.GetInstance().CurrentEnergy = MAX_ENERGY;
        Energy.Save();
    }
}
