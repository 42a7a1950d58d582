using UnityEngine;

/// <summary>
/// A waypoint EnemyTankLogic.setNextWP may choose.
/// </summary>
[System.Serializable]
public class wpLoc {
	public Transform wpLocation;
}
