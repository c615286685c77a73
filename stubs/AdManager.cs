// Plain stand-in for the game's ad service (Chartboost and PlayHaven), written for this project from its callers.
using System;

public static class AdManager
{
	public static void showChartBoost()
	{
		Console.WriteLine("Ad: a Chartboost interstitial would show");
	}

	public static void ShowPHContent(string place)
	{
		Console.WriteLine("Ad: PlayHaven content '" + place + "' would show");
	}
}
