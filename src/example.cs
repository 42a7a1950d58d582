/*
 * Spawns one copy of item at the world origin on start.
 */
using UnityEngine;

[System.Serializable]
public class example : MonoBehaviour {
	
	public	Transform item ;
	
	public void Start () {
		Instantiate (item, Vector3.zero, Quaternion.identity);
	}
}
