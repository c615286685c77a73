using UnityEngine;

/// <summary>
/// The player's stored energy. Load reads it from PlayerPrefs into the one instance, Save writes
/// it back; a new player starts with 100.
/// </summary>
public class Energy {

	private const string KEY_ENERGY = "CurrentEnergy";
	private const string KEY_TIMESTAMP = "LastTimeStampTicks";

	private static Energy INSTANCE;

	public int CurrentEnergy = 100;
	public long LastTimeStampTicks;

	public static Energy GetInstance(){
		if(INSTANCE == null)
			INSTANCE = new Energy();
		return INSTANCE;
	}

	public static void Load(){
		Energy energy = GetInstance();
		energy.CurrentEnergy = PlayerPrefs.GetInt(KEY_ENERGY, 100);
		energy.LastTimeStampTicks = long.Parse(PlayerPrefs.GetString(KEY_TIMESTAMP, "0"));
	}

	public static void Save(){
		Energy energy = GetInstance();
		PlayerPrefs.SetInt(KEY_ENERGY, energy.CurrentEnergy);
		PlayerPrefs.SetString(KEY_TIMESTAMP, energy.LastTimeStampTicks.ToString());
		PlayerPrefs.Save();
	}
}
