using UnityEngine;

/// <summary>
/// Placeholder component with no behaviour yet.
/// </summary>
public class CrocodileMovement : MonoBehaviour
{
	#region Unity Lifecycle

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
