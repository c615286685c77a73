using UnityEngine;

/// <summary>
/// The spawn spots of a level by kind; a spot taken by a unit is not free until that unit dies.
/// </summary>
public class SpawnPositionHandler : MonoBehaviour {

	public SPData[] soldierSpawnPositions;
	public SPData[] vehicleSpawnPositions;
	public SPData[] groundGunSpawnPositions;
	public SPData[] planeSpawnPositions;

	public SPData getSoldierSpawnPosition(){
		return getFreePosition(soldierSpawnPositions);
	}

	public SPData getSoldierSpawnPosition(int index){
		if(index < soldierSpawnPositions.Length && soldierSpawnPositions[index].isFree)
			return soldierSpawnPositions[index];
		return null;
	}

	public SPData getVehicleSpawnPosition(){
		return getFreePosition(vehicleSpawnPositions);
	}

	public SPData getGroundGunSpawnPosition(){
		return getFreePosition(groundGunSpawnPositions);
	}

	public SPData getPlaneSpawnPosition(){
		return getFreePosition(planeSpawnPositions);
	}

	SPData getFreePosition(SPData[] positions){
		for(int i = 0; i < positions.Length; i++){
			if(positions[i].isFree)
				return positions[i];
		}
		return null;
	}
}
