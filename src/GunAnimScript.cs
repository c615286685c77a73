/*
 * Moves gun objects along local Z with LeanTween: each public call tweens a target to one Z value,
 * and its completion callback then tweens it to a second Z over 0.15 seconds.
 */
using UnityEngine;

public class GunAnimScript : MonoBehaviour {

	public GameObject Gun1Parent;
	public GameObject Gun2Parent;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Gun1Call()
	{
		// -37.7f * 0.001f is -0.0377, so this tweens out to -0.0377 and Gun1Done returns it to 0.
		LeanTween.moveLocalZ(Gun1Parent,-37.7f*0.001f,0.35f).setOnComplete(Gun1Done);
	}

	void Gun1Done ()
	{
		LeanTween.moveLocalZ(Gun1Parent,0,0.15f);
	}

	public void Gun2Call()
	{
		LeanTween.moveLocalZ(Gun2Parent,1.85f,0.13f).setOnComplete(Gun2Done);
	}
	
	void Gun2Done ()
	{
		LeanTween.moveLocalZ(Gun2Parent,1.9f,0.15f);
	}
	public void Gun4Call()
	{
		// Gun4 tweens this component's own object rather than an assigned parent field.
		LeanTween.moveLocalZ (gameObject, -72.59f * 0.001f, 0.35f).setOnComplete (Gun4Done);
	}
	
	void Gun4Done ()
	{
		LeanTween.moveLocalZ(gameObject,-0.07119f,0.15f);
	}
}
