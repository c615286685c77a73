/*
 * Commando variant of EnemyScript: on reaching firing range it sets animator state 2 and keeps
 * turning toward the player at up to 200 degrees a second, squashes its gun on each shot, and on
 * death adds a commander kill bonus instead of running the base death steps.
 */
using UnityEngine;
using System.Collections;

public class EnemyCommandoScript : EnemyScript 
{
		
	public Animator animator;
	public GameObject gunObject;

	const float speed = 200.0f;


	Vector3 baseGunScale;
	
	public override void OnStartingFire()
	{
		baseGunScale = gunObject.transform.localScale;
		animator.SetInteger ("State", 2);
		StartCoroutine ("moveHead");
	}

	public override void OnGunFired ()
	{
		base.OnGunFired ();
		// Recoil narrows x to 70% and stretches y to 130% of the scale saved when firing began,
		// then tweens back in 0.3 s.
		gunObject.transform.localScale = new Vector3 (baseGunScale.x * 0.7f,baseGunScale.y*1.3f,baseGunScale.z);
		LeanTween.scale (gunObject, baseGunScale, 0.3f);
	}

	public override void playDeathAnimation()
	{
		weapon.stopFiring ();
		this.gameObject.tag = "dead";
		Constants.killBonus += Methods.getRandomNumber(STATCONSTANTS.BONUS_COMANDER_MIN,STATCONSTANTS.BONUS_COMANDER_MAX);
		animator.SetInteger("State", 3);
	}
	IEnumerator moveHead()
	{
		while(true)
		{
			yield return new WaitForEndOfFrame();
			Quaternion q = Quaternion.LookRotation(getTarget().transform.position - transform.position);
			transform.rotation = Quaternion.RotateTowards(transform.rotation, q, speed * Time.deltaTime);
			yield return Methods._sync(this);
		}
	}

}
