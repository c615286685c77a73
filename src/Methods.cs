using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Methods {

	private static bool isGamePaused;

	/// <summary>
	/// Both ends are included: getRandomNumber(8,12) can give 8 or 12.
	/// </summary>
	public static int getRandomNumber(int min, int max){
		return Random.Range(min, max + 1);
	}

	/// <summary>
	/// Yield the result to wait, frame by frame, while the game is paused.
	/// </summary>
	public static Coroutine _sync(MonoBehaviour behaviour){
		return behaviour.StartCoroutine(waitWhilePaused());
	}

	static IEnumerator waitWhilePaused(){
		while(isGamePaused)
			yield return null;
	}

	public static bool isPaused(){
		return isGamePaused;
	}

	public static void pauseGame(){
		isGamePaused = true;
		Time.timeScale = 0;
	}

	public static void resumeGame(){
		isGamePaused = false;
		Time.timeScale = 1;
	}

	public static void playSound(AudioSource sound){
		if(sound != null)
			sound.Play();
	}

	public static void stopSound(AudioSource sound){
		if(sound != null)
			sound.Stop();
	}

	public static void playParticles(ParticleSystem particles, bool play){
		if(particles == null)
			return;
		if(play)
			particles.Play();
		else
			particles.Stop();
	}

	public static HudScript getHud(){
		return Constants.getHud();
	}

	/// <summary>
	/// Every non-empty subset of the characters, each in the original order: "01" gives "0", "1", "01".
	/// </summary>
	public static List<string> generateSubset(string chars){
		List<string> subsets = new List<string>();
		for(int mask = 1; mask < (1 << chars.Length); mask++){
			string subset = "";
			for(int i = 0; i < chars.Length; i++){
				if((mask & (1 << i)) != 0)
					subset += chars[i];
			}
			subsets.Add(subset);
		}
		return subsets;
	}

	public static float Sign(float value){
		return value < 0 ? -1f : 1f;
	}

	public static void UpdateText(TextMesh mesh, string text){
		mesh.text = text;
	}

	static Dictionary<TextMesh, object> textCounts = new Dictionary<TextMesh, object>();

	/// <summary>
	/// Counts the text from one number to another over the given seconds, on the host's coroutines.
	/// A new count on a text replaces the one still running on it.
	/// </summary>
	public static void AnimateText(MonoBehaviour host, TextMesh mesh, int from, int to, float seconds){
		host.StartCoroutine(animateTextRoutine(mesh, from, to, seconds, textCounts[mesh] = new object()));
	}

	static IEnumerator animateTextRoutine(TextMesh mesh, int from, int to, float seconds, object count){
		float elapsed = 0;
		while(elapsed < seconds){
			mesh.text = ((int)(from + (to - from) * (elapsed / seconds))).ToString();
			yield return null;
			if(textCounts[mesh] != count)
				yield break;
			elapsed += Time.deltaTime;
		}
		mesh.text = to.ToString();
	}

	/// <summary>
	/// Share of value between min and max: min 1, max 5, value 2 gives 0.25.
	/// </summary>
	public static float getPercentage(float min, float max, float value){
		return (value - min) / (max - min);
	}
}
