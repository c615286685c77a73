using UnityEngine;

/// <summary>
/// An enemy waiting in a spawn queue; type is the spawn manager's id (0-6).
/// </summary>
public class EnemyData {

	public int type;

	public EnemyData(int type){
		this.type = type;
	}
}
