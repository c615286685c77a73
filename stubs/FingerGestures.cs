// Plain stand-in for the FingerGestures input library (drag recognizer), written for this project from its callers.
using System;
using UnityEngine;

public class FingerGestures
{
	public enum SwipeDirection { }
}

public class DragGesture
{
	public Vector2 DeltaMove;
}

public class DragRecognizer : MonoBehaviour
{
	public event Action<DragGesture> OnGesture;

	// The stand-in's own: a finger drag that moved by delta this frame.
	public void SimulateDrag(Vector2 delta)
	{
		if (OnGesture != null) OnGesture(new DragGesture { DeltaMove = delta });
	}
}
