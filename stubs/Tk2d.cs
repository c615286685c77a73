// Plain stand-in for the 2D Toolkit (tk2d) camera, sprite and UI button, written for this project from its callers.
using System;
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
}

public class tk2dSprite : MonoBehaviour
{
	public void SetSprite(int newSpriteId)
	{
	}
}

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnClick;

	// The stand-in's own: what a tap on the button does.
	public void SimulateClick()
	{
		if (OnClick != null) OnClick();
	}
}
