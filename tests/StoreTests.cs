using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
	[Fact]
	public void HealthUpgradesAreBoughtWithCashAtRisingPrices()
	{
		Play("store", "click btnShipUpgrade", "click btnHealthandVoltUpgrade", "click btnHealthandVoltUpgrade");

		Assert.Equal(120, PreferenceManager.getPlayeHealth());
		Assert.Equal(500 - 100 - 120, PreferenceManager.getPlayerCash());
		Assert.Equal("144", Text("txtHealthUpgradeCost"));
	}
}
