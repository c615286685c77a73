/*
 * Plays the engine's part for a typed session. It holds the current scene name, builds that scene
 * through Scenes, runs one command per line, and steps frames on the Host. After each command and
 * each waited frame, CheckLevel asks the Host whether a level was loaded. LoadingScene rebuilds
 * the gameplay scene, and any other level sets Ended, after which Execute ignores input and
 * returns false.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Does the engine's part for a player: holds the scene, reads one command a line and runs frames.
/// LoadLevel("LoadingScene") builds the gameplay scene; any other scene ends the run.
/// </summary>
public class Session
{
	public const float FRAME = 0.02f;
	public string Scene;
	public bool Ended;

	public Session(string scene)
	{
		Load(scene);
	}

	public void Load(string scene)
	{
		// The host is reset before the new scene is built, so the previous scene's objects are not
		// carried over.
		Host.Reset();
		Scene = scene;
		Console.WriteLine("Scene: " + scene);
		if (scene == "store")
			Scenes.BuildStore();
		else
			Scenes.BuildGameplay();
	}

	/// <summary>Runs one typed command; false once the run has ended.</summary>
	public bool Execute(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Blank lines do nothing, and once the run has ended every line is ignored.
		if (w.Length == 0 || Ended)
			return !Ended;
		switch (w[0])
		{
		case "wait":
			Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
			break;
		case "click":
			GameObject button = GameObject.Find(w[1]);
			if (button == null || button.GetComponent<tk2dUIItem>() == null)
				Console.WriteLine("No active button " + w[1]);
			else
				button.GetComponent<tk2dUIItem>().SimulateClick();
			break;
		case "send":
			GameObject target = GameObject.Find(w[1]);
			if (target == null)
				Console.WriteLine("No active object " + w[1]);
			else
				target.SendMessage(w[2]);
			break;
		case "drag":
			GameObject.Find("MainCamera").GetComponent<DragRecognizer>().SimulateDrag(new Vector2(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture)));
			break;
		case "key":
			Host.Press((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
			break;
		case "release":
			Host.Release((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
			break;
		case "show":
			Show();
			break;
		default:
			Console.WriteLine("Commands: wait S | click NAME | send NAME METHOD | drag DX DY | key K | release K | show");
			break;
		}
		CheckLevel();
		return !Ended;
	}

	public void Wait(float seconds)
	{
		// The half-frame margin rounds to whole frames despite float drift, so wait 1 steps about
		// 50 frames of 0.02 s.
		for (float t = 0; t < seconds - FRAME / 2 && !Ended; t += FRAME)
		{
			Host.Step(FRAME);
			// The level check runs every frame, so a scene switch takes effect mid-wait and an end
			// stops the loop.
			CheckLevel();
		}
	}

	void CheckLevel()
	{
		string level = Host.LoadedLevel;
		if (level == null)
			return;
		if (level == "LoadingScene")
		{
			Load("gameplay");
		}
		else
		{
			Console.WriteLine("Scene " + level + " is not part of this example: the run ends.");
			Ended = true;
		}
	}

	void Show()
	{
		foreach (TextMesh mesh in UnityEngine.Object.FindObjectsOfType<TextMesh>())
			Console.WriteLine("  " + mesh.name + ": " + mesh.text);
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("enemy"))
			Console.WriteLine("  unit " + enemy.name + " health " + enemy.GetComponent<EnemyScript>().health);
		// Energy is reloaded from PlayerPrefs, so the line shows the stored value.
		Energy.Load();
		Console.WriteLine("  cash " + PreferenceManager.getPlayerCash() + ", coins " + PreferenceManager.getPlayerCoins()
			+ ", energy " + Energy.GetInstance().CurrentEnergy + ", level " + PreferenceManager.getLevelNumber()
			+ ", gun " + PreferenceManager.getSelectedGun());
	}
}
