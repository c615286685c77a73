using System;

/// <summary>
/// The start: dotnet run --project example -- store|gameplay, then one command a line on standard input.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length != 1 || (args[0] != "store" && args[0] != "gameplay"))
		{
			Console.Error.WriteLine("usage: dotnet run --project example -- store|gameplay");
			return 2;
		}
		if (args[0] == "store")
			Constants.StoreFromMenu = true;
		EnemyScript.OnEnemyKilled += () => Console.WriteLine("A unit is down: " + LMC.g_enemyUnitsRemaining + " remain");
		Session session = new Session(args[0]);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (!session.Execute(line))
				break;
		}
		UnityEngine.PlayerPrefs.Save();
		return 0;
	}
}
