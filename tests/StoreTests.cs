/*
 * Opens the store scene and clicks through its panels as a player would. The tests check prices,
 * what is taken from cash and gems, what is unlocked or upgraded, and the top-up, energy and
 * weapon-offer dialogues. The expected numbers start from 500 cash, 20 gems and 100 energy, and
 * Funds and SetEnergy change those stored values before the scene opens. Commands go through the
 * shared session, where a click on a button that is not shown does nothing.
 */
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
	[Fact]
	public void HealthUpgradesAreBoughtWithCashAtRisingPrices()
	{
		// The first upgrade costs 100 and the next 120, and the price shown next is 144: each one
		// is 1.2 times the last. Health goes from 100 to 120.
		Play("store", "click btnShipUpgrade", "click btnHealthandVoltUpgrade", "click btnHealthandVoltUpgrade");

		Assert.Equal(120, PreferenceManager.getPlayeHealth());
		Assert.Equal(500 - 100 - 120, PreferenceManager.getPlayerCash());
		Assert.Equal("144", Text("txtHealthUpgradeCost"));
	}

	static void Funds(int cash, int gems)
	{
		// Decrementing by the difference leaves exactly the target; a target above the current
		// amount gives a negative decrement, which the 1000 and 3000 tests rely on.
		PreferenceManager.decrementPlayerCash(PreferenceManager.getPlayerCash() - cash);
		PreferenceManager.decrementPlayerCoins(PreferenceManager.getPlayerCoins() - gems);
	}

	static void SetEnergy(int energy)
	{
		// Loaded first so the other stored energy fields survive the save.
		Energy.Load();
		Energy.GetInstance().CurrentEnergy = energy;
		Energy.Save();
	}

	static int StoredEnergy()
	{
		// Reloads from storage so the value read is what was saved, not what is held in memory.
		Energy.Load();
		return Energy.GetInstance().CurrentEnergy;
	}

	[Fact]
	public void GunsAreBrowsedToBothEnds()
	{
		Play("store", "click btnGunUpgrade", "click btnGunRight");
		Assert.Equal("Double Machine Gun", Text("txtGunTitle"));
		Assert.True(Active("lockSprite") && Active("btnGunLeft") && Active("GunModel2"));
		Assert.False(Active("GunModel1"));

		// From the second gun, six more steps reach the last of eight, where the right button
		// hides.
		for (int i = 0; i < 6; i++)
			Run("click btnGunRight");
		Assert.Equal("Special ShotGun", Text("txtGunTitle"));
		Assert.False(Active("btnGunRight"));

		// Seven steps back reach the first gun, which is owned: no lock, no left button.
		for (int i = 0; i < 7; i++)
			Run("click btnGunLeft");
		Assert.Equal("Single Machine Gun", Text("txtGunTitle"));
		Assert.True(Active("GunModel1") && Active("btnGunRight"));
		Assert.False(Active("btnGunLeft") || Active("lockSprite") || Active("GunModel2"));
	}

	[Fact]
	public void GunIsBoughtWithGems()
	{
		Funds(500, 50);
		Play("store", "click btnGunUpgrade", "click btnGunRight", "click btnBuyGun");

		Assert.True(PreferenceManager.getIsGunUnLocked(2));
		// Gun 2 costs 35 gems; after the purchase the buy panel gives way to the upgrade panel
		// with a select button.
		Assert.Equal(50 - 35, PreferenceManager.getPlayerCoins());
		Assert.Equal("15", Text("txtGems"));
		Assert.True(Active("btnSelect") && Active("GunUpgradePanel"));
		Assert.False(Active("lockSprite") || Active("GunBuyPanel"));
	}

	[Fact]
	public void UnlockedGunIsSelected()
	{
		PreferenceManager.setIsGunUnLocked(2, true);
		Play("store", "click btnGunUpgrade", "click btnGunRight");
		Assert.False(Active("selectedSprite"));

		// Selecting stores gun 2 and marks it; browsing to another gun shows its select button
		// unmarked.
		Run("click btnSelect");
		Assert.Equal(2, PreferenceManager.getSelectedGun());
		Assert.True(Active("selectedSprite"));

		Run("click btnGunLeft");
		Assert.True(Active("btnSelect"));
		Assert.False(Active("selectedSprite"));
	}

	[Fact]
	public void GunDamageIsUpgradedWithCashAtRisingPrices()
	{
		Funds(1000, 20);
		Play("store", "click btnGunUpgrade");
		Assert.True(Active("panelGunUpgrade"));

		Run("click btnUpgradeGunDamage", "click btnUpgradeGunDamage");
		// Costs 250, then 375, then 563, each 1.5 times the last rounded (375 × 1.5 = 562.5).
		// Damage climbs from 6 by 0.6 a step, to 7.2 and then 7.8.
		Assert.Equal(1000 - 250 - 375, PreferenceManager.getPlayerCash());
		Assert.Equal(7.2f, PreferenceManager.getGunDamage(1));
		Assert.Equal("7.2", Text("txtCurrentDamage"));
		Assert.Equal("7.8", Text("txtNextDamage"));
		Assert.Equal("563", Text("txtGunDamageCost"));
		Assert.Equal(0.2f, GameObject.Find("gunDamageBar").transform.localScale.x, 3);
	}

	[Fact]
	public void VoltIsUpgradedWithGems()
	{
		Play("store", "click btnShipUpgrade", "send Store OnVoltPressed", "click btnHealthandVoltUpgrade");

		// Volt, the stored power, goes from 99 to 104 for 7 gems, with no cash spent; the next
		// step costs 9.
		Assert.Equal(104, PreferenceManager.getPlayePower());
		Assert.Equal(20 - 7, PreferenceManager.getPlayerCoins());
		Assert.Equal(500, PreferenceManager.getPlayerCash());
		Assert.Equal("104", Text("txtCurrentHealth"));
		Assert.Equal("9", Text("txtHealthUpgradeCost"));
	}

	[Theory]
	[InlineData("OnShieldPressed", 9, "11")]
	[InlineData("OnAirStrikePressed", 11, "14")]
	[InlineData("OnLaserPressed", 13, "16")]
	public void SpecialPowerIsUpgradedWithGems(string power, int price, string next)
	{
		Play("store", "click btnSpecialupgrade", "send Store " + power);
		Assert.True(Active("panelSpecialUpgrade"));
		Assert.Equal(price.ToString(), Text("txtSpecialUpgradeCost"));

		// One buy button serves all three powers and upgrades only the one chosen, from 1 to 2;
		// prices go 9 to 11, 11 to 14, and 13 to 16.
		Run("click btnShieldUpgrade");
		int[] levels = { PreferenceManager.getInvisiabilityLevel(), PreferenceManager.getAirStrikeLevel(), PreferenceManager.getLaserLevel() };
		int chosen = power == "OnShieldPressed" ? 0 : power == "OnAirStrikePressed" ? 1 : 2;
		for (int i = 0; i < 3; i++)
			Assert.Equal(i == chosen ? 2 : 1, levels[i]);
		Assert.Equal(20 - price, PreferenceManager.getPlayerCoins());
		Assert.Equal(next, Text("txtSpecialUpgradeCost"));
		Assert.Equal("2", Text("txtCurrentSpecial"));
	}

	[Fact]
	public void PlaySpendsEnergyTweensTheBarAndLoadsTheLevel()
	{
		Play("store");
		Transform bar = GameObject.Find("energyBar").transform;
		Run("click btnPlay", "wait 0.2");
		// Play stores energy at 90 at once and hides the number while the bar tweens.
		Assert.Equal(90, StoredEnergy());
		Assert.False(Active("txtEnergy"));
		// Midway the bar is stretched past 2 in y, and the scene is still the store.
		Assert.True(bar.localScale.y > 2);
		Assert.Equal("store", session.Scene);

		Run("wait 0.6");
		// By 0.8 s the bar settles at 0.9, for 90 of 100, and gameplay is loaded.
		Assert.True(bar.localScale == new Vector3(0.9f, 1, 1));
		Assert.Equal("gameplay", session.Scene);
	}

	[Fact]
	public void EmptyEnergyOpensTheWarningWhoseYesRefillsForTenGems()
	{
		SetEnergy(5);
		// Five energy is less than a play needs, so the warning opens and no level is loaded.
		Play("store", "click btnPlay", "wait 1");
		Assert.True(Active("EnergyWarningDialog"));
		Assert.Equal(5, StoredEnergy());
		Assert.Null(Host.LoadedLevel);

		Run("send Store EnergyWarningDialogYesButtonCallback");
		// Yes refills to 100 for 10 gems and closes the warning.
		Assert.Equal(100, StoredEnergy());
		Assert.Equal(10, PreferenceManager.getPlayerCoins());
		Assert.False(Active("EnergyWarningDialog"));
	}

	[Fact]
	public void BackGoesToTheMenus()
	{
		Play("store", "click btnBack");

		Assert.Equal("Menus", Host.LoadedLevel);
		Assert.True(session.Ended);
		Assert.False(Active("Store"));
	}

	[Fact]
	public void NextAndPrevStepThroughThePanels()
	{
		// Panels step main, gun, heli, special; the heli panel opens on health with its 100 price.
		Play("store", "click btnGunUpgrade", "send Store onNext");
		Assert.True(Active("panelShipUpgrade"));
		Assert.False(Active("panelGunUpgrade"));
		Assert.Equal("100", Text("txtHealthUpgradeCost"));
		Assert.Equal("Health Level", Text("txtHealthVoltTitle"));

		Run("send Store onNext");
		Assert.True(Active("panelSpecialUpgrade"));
		Assert.False(Active("panelShipUpgrade"));
		Assert.Equal("9", Text("txtSpecialUpgradeCost"));

		// Prev walks back the same order, down to the main panel.
		Run("send Store onPrev", "send Store onPrev");
		Assert.True(Active("panelGunUpgrade"));
		Assert.False(Active("panelShipUpgrade") || Active("panelSpecialUpgrade"));

		Run("send Store onPrev");
		Assert.True(Active("panelMain"));
		Assert.False(Active("panelGunUpgrade"));
	}

	// The offer lands on gun 2 whichever gun is on show: from index 0 it steps right, from 1 it stays, above it steps left.
	// The store opens again after a lost level (as HudScript.showStore does) with its carousel where it was left.
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(3)]
	public void WeaponOfferAfterALostLevelShowsGunTwo(int index)
	{
		Play("store", "click btnGunUpgrade");
		for (int i = 0; i < index; i++)
			Run("click btnGunRight");
		// Switching the Store off and on reruns its enable-time checks with the carousel where the
		// clicks left it.
		Constants.isGameLost = true;
		PreferenceManager.setLevelNumber(5);
		GameObject store = GameObject.Find("Store");
		store.SetActive(false);
		store.SetActive(true);
		Assert.True(Active("weaponBuyDialogue"));

		Run("send Store onWeaponBuyYes");
		Assert.False(Active("weaponBuyDialogue"));
		Assert.True(Active("panelGunUpgrade") && Active("GunModel2"));
		Assert.Equal("Double Machine Gun", Text("txtGunTitle"));
		Assert.Equal("35", Text("txtGunPrice"));
	}

	[Theory]
	[InlineData(false, 5, false)]
	[InlineData(true, 4, false)]
	[InlineData(true, 5, true)]
	public void WeaponOfferNeedsALostLevelPastFourAndGunTwoLocked(bool lost, int level, bool owned)
	{
		Constants.isGameLost = lost;
		PreferenceManager.setLevelNumber(level);
		PreferenceManager.setIsGunUnLocked(2, owned);
		Play("store", "click btnGunUpgrade");

		// Failing any one condition skips the offer, and the gun button opens its panel directly.
		Assert.False(Active("weaponBuyDialogue"));
		Assert.True(Active("panelGunUpgrade"));
	}

	// Each row is one short-funds branch: the top-up opens for the price and nothing is spent or bought.
	[Theory]
	[InlineData(99, 20, "cash", "100", "click btnShipUpgrade;click btnHealthandVoltUpgrade")]
	[InlineData(249, 20, "cash", "250", "click btnGunUpgrade;click btnUpgradeGunDamage")]
	[InlineData(500, 6, "gems", "7", "click btnShipUpgrade;send Store OnVoltPressed;click btnHealthandVoltUpgrade")]
	[InlineData(500, 8, "gems", "9", "click btnSpecialupgrade;click btnShieldUpgrade")]
	[InlineData(500, 10, "gems", "11", "click btnSpecialupgrade;send Store OnAirStrikePressed;click btnShieldUpgrade")]
	[InlineData(500, 12, "gems", "13", "click btnSpecialupgrade;send Store OnLaserPressed;click btnShieldUpgrade")]
	[InlineData(500, 34, "gems", "35", "click btnGunUpgrade;click btnGunRight;click btnBuyGun")]
	[InlineData(500, 9, "gems", "10", "click btnPlay;send Store EnergyWarningDialogYesButtonCallback")]
	public void ShortFundsOpenTheTopUpWithThePrice(int cash, int gems, string topUp, string price, string commands)
	{
		Funds(cash, gems);
		if (commands.Contains("Energy"))
			SetEnergy(0);
		Play("store", commands.Split(';'));

		Assert.True(Active(topUp + "TopUpPanel"));
		Assert.False(Active((topUp == "cash" ? "gems" : "cash") + "TopUpPanel"));
		Assert.Equal(price, Text("txt" + (topUp == "cash" ? "Cash" : "Gems") + "TopUpPrice"));
		Assert.Equal(cash, PreferenceManager.getPlayerCash());
		Assert.Equal(gems, PreferenceManager.getPlayerCoins());
		// Health 100, power 99, gun damage 6 and each special at level 1 are the stored defaults,
		// so nothing was bought.
		Assert.True(PreferenceManager.getPlayeHealth() == 100 && PreferenceManager.getPlayePower() == 99 && PreferenceManager.getGunDamage(1) == 6);
		Assert.True(PreferenceManager.getInvisiabilityLevel() + PreferenceManager.getAirStrikeLevel() + PreferenceManager.getLaserLevel() == 3);
		Assert.False(PreferenceManager.getIsGunUnLocked(2));
		Assert.Equal(commands.Contains("Energy") ? 0 : 100, StoredEnergy());
	}

	// Both ways back into the gun panel price the gun on show: its button from the main panel, and Prev from the heli panel.
	[Theory]
	[InlineData("send Store onPrev", "click btnGunUpgrade")]
	[InlineData("send Store onNext", "send Store onPrev")]
	public void GunPanelPricesTheGunOnShow(string leave, string back)
	{
		PreferenceManager.setIsGunUnLocked(2, true);
		Play("store", "click btnGunUpgrade", "click btnGunRight", leave, back);

		// 800 is the damage upgrade price of gun 2, the gun on show, not of gun 1.
		Assert.Equal("800", Text("txtGunDamageCost"));
	}

	// Next and Prev open each panel as its own button does: after volt (laser) they show and charge health (the shield).
	[Theory]
	[InlineData("click btnShipUpgrade;send Store OnVoltPressed;send Store onNext;send Store onPrev", "txtHealthVoltTitle", "Health Level", "txtHealthUpgradeCost", "100", "btnHealthandVoltUpgrade", 400, 20)]
	[InlineData("click btnSpecialupgrade;send Store OnLaserPressed;send Store onPrev;send Store onNext", "txtSpecial", "Shield level", "txtSpecialUpgradeCost", "9", "btnShieldUpgrade", 500, 11)]
	public void StepsOpenEachPanelAsItsButtonDoes(string commands, string title, string text, string cost, string price, string buy, int cash, int gems)
	{
		Play("store", commands.Split(';'));
		Assert.Equal(text, Text(title));
		Assert.Equal(price, Text(cost));

		Run("click " + buy);
		Assert.Equal(cash, PreferenceManager.getPlayerCash());
		Assert.Equal(gems, PreferenceManager.getPlayerCoins());
	}

	[Fact]
	public void ANewCountOnATextReplacesTheOneRunning()
	{
		// Switching to volt while health's count is still running leaves the volt values after 2
		// s.
		Play("store", "click btnShipUpgrade", "send Store OnVoltPressed", "wait 2");

		Assert.Equal("Volt Level", Text("txtHealthVoltTitle"));
		Assert.Equal("99", Text("txtCurrentHealth"));
		Assert.Equal("104", Text("txtNextHealth"));
	}

	// A hidden panel's buttons do not click: gun 2 is bought once, locked gun 3 is not upgraded, nothing is bought with the panels shut.
	[Fact]
	public void ButtonsOfHiddenPanelsDoNotClick()
	{
		Funds(3000, 200);
		Play("store", "click btnGunUpgrade", "click btnGunRight", "click btnBuyGun", "click btnBuyGun", "click btnGunRight",
			"click btnUpgradeGunDamage", "send Store onPrev", "click btnBuyGun", "click btnHealthandVoltUpgrade");

		// No cash is spent, since locked gun 3's damage is not upgraded and the hidden heli button
		// does nothing; only the first gun 2 purchase takes gems.
		Assert.Equal(3000, PreferenceManager.getPlayerCash());
		Assert.Equal(200 - 35, PreferenceManager.getPlayerCoins());
		Assert.False(PreferenceManager.getIsGunUnLocked(3));
	}
}
