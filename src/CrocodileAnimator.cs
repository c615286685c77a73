/*
 * Plays crocodile clips on the legacy Animation component by enum state, mapping each state to a
 * clip name and setting its looping before playback; OnEnable must run before PlayAnimation or
 * StopAnimation so the component is fetched.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrocodileAnimator : MonoBehaviour
{
	public enum AnimationState
	{
		BITE_ATTACK,
		DIE,
		IDLE,
		SWIM,
		WALK
	}

	private Animation _Animation;
	private AnimationClip _AnimationClip;

	/// <summary>
	/// Names are passed to GetClip, so each must match a clip on the Animation component.
	/// </summary>
	private Dictionary<AnimationState, string> AnimationState_AnimationClip_Mapping = new Dictionary<AnimationState, string>()
	{
		{ AnimationState.BITE_ATTACK, "Bite_Attack" },
		{ AnimationState.DIE, "Die" },
		{ AnimationState.IDLE, "Idle" },
		{ AnimationState.SWIM, "Swim" },
		{ AnimationState.WALK, "Walk" }
	};

	public AnimationState CurrentAnimationState { get; set; }

	#region Unity Lifecycle

	void OnEnable()
	{
		this._Animation = GetComponent<Animation>();
	}

	public void PlayAnimation(AnimationState state, bool looping)
	{
		this.CurrentAnimationState = state;

		this._AnimationClip = this._Animation.GetClip(AnimationState_AnimationClip_Mapping[state]);
		// Non-looping plays use WrapMode.Default; the mode is set on the clip itself, so it holds
		// until the next PlayAnimation sets it again.
		this._AnimationClip.wrapMode = (looping) ? WrapMode.Loop : WrapMode.Default;
		this._Animation.Play(this._AnimationClip.name);
	}

	public void StopAnimation()
	{
		this._Animation.Stop();
	}

	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

	#endregion
}
