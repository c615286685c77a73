/*
 * Shows only the gun model matching the player's saved gun choice each time the object is enabled,
 * and keeps a reference to it so HideCheckPointGun can hide that model later.
 */
using UnityEngine;

public class CheckPointGuns : MonoBehaviour {
	public GameObject Gun1;
	public GameObject Gun2;
	public GameObject Gun3;
	public GameObject Gun4;
	public GameObject Gun5;

	/// <summary>
	/// Gun number read from PreferenceManager in OnEnable; cases 1 to 5 map to Gun1 to Gun5.
	/// </summary>
	int CurrentGun;
	GameObject CurrentGunObj;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Runs on every enable, so a changed selection is picked up; any number other than 1 to 5
	/// matches no case, so all five guns and CurrentGunObj stay as they were.
	/// </summary>
	void OnEnable()
	{
		CurrentGun = PreferenceManager.getSelectedGun ();
		switch(CurrentGun)
		{
		case 1:
			Gun1.SetActive(true);
			CurrentGunObj=Gun1;
			Gun2.SetActive(false);
			Gun3.SetActive(false);
			Gun4.SetActive(false);
			Gun5.SetActive(false);
			break;
		case 2:
			Gun2.SetActive(true);
			CurrentGunObj=Gun2;
			Gun1.SetActive(false);
			Gun3.SetActive(false);
			Gun4.SetActive(false);
			Gun5.SetActive(false);
			break;
		case 3:
			Gun3.SetActive(true);
			CurrentGunObj=Gun3;
			Gun2.SetActive(false);
			Gun1.SetActive(false);
			Gun4.SetActive(false);
			Gun5.SetActive(false);
			break;
		case 4:
			Gun4.SetActive(true);
			CurrentGunObj=Gun4;
			Gun2.SetActive(false);
			Gun3.SetActive(false);
			Gun5.SetActive(false);
			Gun1.SetActive(false);
			break;
		case 5:
			Gun5.SetActive(true);
			CurrentGunObj=Gun5;
			Gun4.SetActive(false);
			Gun2.SetActive(false);
			Gun3.SetActive(false);
			Gun1.SetActive(false);
			break;
		}
	}
	public void HideCheckPointGun()
	{
		CurrentGunObj.SetActive (false);
	}

}
