using UnityEngine;

/// <summary>
/// Slides its object between fixed places, e.g. a HUD panel in (index 0) and out (index 1).
/// </summary>
public class AnimateTweenUsingPositionArray : MonoBehaviour {

	private const float MOVE_TIME = 0.5f;

	public Vector3[] positions;

	public void MoveToPostion(int index, bool instant, float delay){
		if(instant)
			transform.position = positions[index];
		else
			LeanTween.move(gameObject, positions[index], MOVE_TIME).setDelay(delay);
	}
}
