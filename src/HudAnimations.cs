/*
 * Slides three HUD groups through AnimateTweenUsingPositionArray when this object is enabled or
 * disabled: position 0 on enable, with third arguments staggered at 0, 0.7 and 1.4, and position 1
 * with 0 on disable.
 */
using UnityEngine;

public class HudAnimations : MonoBehaviour {

	public AnimateTweenUsingPositionArray GameItems;
	public AnimateTweenUsingPositionArray powerUpButtons;
	public AnimateTweenUsingPositionArray stats;
	private bool pause;

	void OnEnable(){
	
		// While Constants.isZoom is set, stats and power-up buttons are not moved in.
		if(!Constants.isZoom)
			{
				stats.MoveToPostion(0,false,0);
				powerUpButtons.MoveToPostion(0,false,0.7f);
				
			}
		if(!Constants.isZoom && GameItems.gameObject.activeSelf)
			{
				GameItems.MoveToPostion(0,false,1.4f);
			}
		// An inactive GameItems is reactivated and moved whatever the zoom flag.
		if(!GameItems.gameObject.activeSelf)
		{
			GameItems.gameObject.SetActive(true);
			GameItems.MoveToPostion(0,false,1.4f);
		}
	}
	public void moveHuditems()
	{
		if(!Constants.isZoom)
		{
			stats.MoveToPostion(0,false,0);
			powerUpButtons.MoveToPostion(0,false,0.7f);
		}
	}
	void OnDisable(){

		stats.MoveToPostion(1,false,0);
		powerUpButtons.MoveToPostion(1,false,0);
		if(!Constants.isZoom && GameItems.gameObject.activeSelf)
		{
			GameItems.MoveToPostion(1,false,0);
		}
	}
}
