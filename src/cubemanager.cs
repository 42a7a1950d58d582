/*
 * Turns the object about its local Y axis at rate degrees per second; it stays still while rate is
 * 0.
 */
using UnityEngine;

[System.Serializable]
public class cubemanager : MonoBehaviour {
	public	 float	 rate  = 0  ;
	public void Update () {
		transform.Rotate(Vector3.up*Time.deltaTime*rate) ;

	}
}
