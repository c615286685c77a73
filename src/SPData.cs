/*
 * A spawn spot: its start and target transforms, and whether a unit currently holds it; spots
 * start free.
 */
using UnityEngine;

public class SPData : MonoBehaviour {

	public Transform startPos;
	public Transform targetPos;
	public bool isFree = true;
}
