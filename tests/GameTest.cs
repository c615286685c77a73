using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a new player on a clean engine: no objects, no stored progress, the game's
/// static state as at start, and a seeded Random.
/// </summary>
public abstract class GameTest
{
	static readonly Dictionary<FieldInfo, object> start = new Dictionary<FieldInfo, object>();

	static GameTest()
	{
		foreach (FieldInfo field in typeof(Constants).GetFields(BindingFlags.Public | BindingFlags.Static))
			if (!field.IsLiteral && !field.IsInitOnly)
				start[field] = field.GetValue(null);
	}

	protected Session session;

	protected GameTest()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		foreach (KeyValuePair<FieldInfo, object> field in start)
			field.Key.SetValue(null, field.Value);
		LMC.g_enemyUnitsRemaining = 0;
		Methods.resumeGame();
		Random.InitState(7);
	}

	/// <summary>Opens a scene as the start does and runs the player's commands.</summary>
	protected void Play(string scene, params string[] commands)
	{
		if (scene == "store")
			Constants.StoreFromMenu = true;
		session = new Session(scene);
		Run(commands);
	}

	protected void Run(params string[] commands)
	{
		foreach (string command in commands)
			session.Execute(command);
		Assert.Empty(Host.Exceptions);
	}

	protected static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<TextMesh>().text;
	}

	protected static bool Active(string name)
	{
		return GameObject.Find(name) != null;
	}
}
