using UnityEngine;

/// <summary>
/// The store's top bar: cash, gems and energy, and the cash and gems top-up panels.
/// </summary>
public class TopBarScript : MonoBehaviour {

	public TextMesh txtCash;
	public TextMesh txtGems;

	public GameObject energyBar;
	public TextMesh txtEnergy;

	public GameObject cashTopUpPanel;
	public TextMesh txtCashTopUpPrice;
	public GameObject gemsTopUpPanel;
	public TextMesh txtGemsTopUpPrice;

	void OnEnable(){
		updateCashAndGems();
		energyBarUpdate(true);
	}

	public void updateCashAndGems(){
		txtCash.text = PreferenceManager.getPlayerCash().ToString();
		txtGems.text = PreferenceManager.getPlayerCoins().ToString();
	}

	public void showCashDirect(int price){
		txtCashTopUpPrice.text = price.ToString();
		cashTopUpPanel.SetActive(true);
	}

	public void showGemsDirect(int price){
		txtGemsTopUpPrice.text = price.ToString();
		gemsTopUpPanel.SetActive(true);
	}

	/// <summary>
	/// true: the bar's x-scale shows the stored energy share and the count is shown; false hides
	/// the count while the bar is tweened.
	/// </summary>
	public void energyBarUpdate(bool show){
		if(show){
			Vector3 scale = energyBar.transform.localScale;
			energyBar.transform.localScale = new Vector3(GameEnergyManager.GetInstance().getEnergyInPercent(), scale.y, scale.z);
			txtEnergy.text = GameEnergyManager.GetInstance().getCurrentEnergy().ToString();
		}
		txtEnergy.gameObject.SetActive(show);
	}
}
