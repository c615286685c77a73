// Plain stand-in for the Unity engine, written for this project: the frame driver (Host), Time, Input, Random, Debug, Application, Screen, PlayerPrefs and Social.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	// The stand-in's own driver: the example and the tests run frames through it.
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(MonoBehaviour owner, string name, double due)> invokes = new List<(MonoBehaviour, string, double)>();
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		internal static int frame;
		internal static double now;

		public static event Action Frame;
		public static event Action Resetting;
		public static string LoadedLevel { get; private set; }
		// Exceptions thrown by scripts the host called (printed and kept, as Unity logs them and goes on).
		public static readonly List<Exception> Exceptions = new List<Exception>();

		public static void Step(float dt = 0.02f)
		{
			frame++;
			Time.deltaTime = dt * Time.timeScale;
			now += Time.deltaTime;
			down.Clear();
			down.UnionWith(pressed);
			pressed.Clear();
			List<MonoBehaviour> live = objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in live)
				if (!b.started && b.Running) { b.started = true; b.Send("Start"); }
			foreach (MonoBehaviour b in live)
				if (b.started && b.Running) b.Send("Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.Due) c.Advance();
			coroutines.RemoveAll(c => c.done);
			foreach (var p in invokes.ToArray())
				if (now >= p.due - 1e-6 && invokes.Remove(p) && !p.owner.Dead) p.owner.Send(p.name);
			if (Frame != null)
				foreach (Action a in Frame.GetInvocationList()) Guard(null, "Host.Frame", a);
			foreach (GameObject g in objects.ToArray())
				if (g.activeInHierarchy)
					foreach (NavMeshAgent n in g.comps.OfType<NavMeshAgent>().ToArray()) if (n.enabled) n.Move();
			Physics.Pass();
			down.Clear();
		}

		public static void Run(float seconds, float dt = 0.02f)
		{
			for (int i = (int)Math.Ceiling(seconds / dt - 1e-4); i > 0; i--) Step(dt);
		}

		public static void Reset()
		{
			Exceptions.Clear();
			GameObject[] all = objects.ToArray();
			List<GameObject> active = all.Where(g => g.activeInHierarchy).ToList();
			foreach (GameObject g in all) g.destroyed = true;
			foreach (GameObject g in active)
				foreach (MonoBehaviour b in g.comps.OfType<MonoBehaviour>().ToArray()) b.Deactivate();
			foreach (GameObject g in objects) g.destroyed = true;
			foreach (Coroutine c in coroutines) c.End();
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			Physics.touching.Clear();
			held.Clear();
			pressed.Clear();
			down.Clear();
			frame = 0;
			now = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			LoadedLevel = null;
			Social.Reported.Clear();
			Social.localUser.authenticated = true;
			Resetting?.Invoke();
		}

		public static void Press(KeyCode key)
		{
			if (held.Add(key)) pressed.Add(key);
		}

		public static void Release(KeyCode key) => held.Remove(key);

		internal static void Load(string level)
		{
			LoadedLevel = level;
		}

		internal static void Guard(Object who, string what, Action action)
		{
			try { action(); }
			catch (Exception e)
			{
				Exceptions.Add(e);
				string at = e.StackTrace?.Split('\n')[0].Trim();
				Console.WriteLine("Exception in " + (who is null ? "" : who.GetType().Name + ".") + what + ": " + e.GetType().Name + ": " + e.Message + " " + at);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public enum KeyCode
	{
		/// <summary>
		/// Only these keys exist, and their numbers differ from Unity's, where UpArrow is 273.
		/// </summary>
		UpArrow, DownArrow, RightArrow, LeftArrow,
		Z
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) => Host.held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => Host.down.Contains(key);
	}

	public static class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed) => rng = new System.Random(seed);
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
		/// <summary>
		/// max is never returned here, since NextDouble stays below 1; Unity's float Range includes
		/// max.
		/// </summary>
		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
		/// <summary>
		/// Draws nothing, whereas Unity draws the ray in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Application
	{
		/// <summary>
		/// Only records the level name and replaces no objects, unlike Unity, which loads the
		/// scene.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Console.WriteLine("LoadLevel: " + name);
			Host.Load(name);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720, whereas Unity reports the actual screen size.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
	}

	// In memory; kept in the file named by the environment variable PLAYERPREFS_FILE when it is set.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> data = new Dictionary<string, object>();
		static bool loaded;
		static string file;

		static Dictionary<string, object> Data
		{
			get
			{
				string f = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				if (f == "") f = null;
				if (loaded && f == file) return data;
				loaded = true;
				file = f;
				if (f == null) return data;
				data.Clear();
				if (File.Exists(f))
					foreach (string line in File.ReadAllLines(f))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						data[p[1]] = p[0] == "i" ? int.Parse(p[2], CultureInfo.InvariantCulture)
							: p[0] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
					}
				return data;
			}
		}

		static void Set(string key, object value)
		{
			// Every set writes the file at once through Save; Unity keeps changes in memory until
			// Save is called or the app quits.
			Data[key] = value;
			Save();
		}

		public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Data.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");

		public static void DeleteAll()
		{
			Data.Clear();
			Save();
		}

		public static void Save()
		{
			Dictionary<string, object> d = Data;
			if (file != null)
				File.WriteAllLines(file, d.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
		}
	}

	public class LocalUser
	{
		public bool authenticated = true;
	}

	// The sign-in and Play Games service: prints and records what is reported, and answers true.
	public static class Social
	{
		public static readonly LocalUser localUser = new LocalUser();
		public static readonly List<string> Reported = new List<string>();

		static void Record(string what)
		{
			Console.WriteLine("Social: " + what);
			Reported.Add(what);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Record("ReportScore " + board + " " + score);
			callback?.Invoke(true);
		}

		public static void ReportProgress(string achievement, double progress, Action<bool> callback)
		{
			Record("ReportProgress " + achievement + " " + progress.ToString(CultureInfo.InvariantCulture));
			callback?.Invoke(true);
		}

		public static void ShowLeaderboardUI() => Console.WriteLine("Social: ShowLeaderboardUI");
		public static void ShowAchievementsUI() => Console.WriteLine("Social: ShowAchievementsUI");
	}
}
