/*
 * Each frame, rotates the object by +50 and then -50 degrees per second, and raises cm.rate by the
 * frame time so cm spins faster.
 */
using UnityEngine;

[System.Serializable]
public class testme : MonoBehaviour {

	public Transform fred ;
	public cubemanager cm ;
	
	public void Update () {

		transform.Rotate(Vector3.up*Time.deltaTime*50) ;
		
		cm.rate = (cm.rate +Time.deltaTime ) ;
		doSomething() ;
	}
	
	public void doSomething () {
		transform.Rotate(Vector3.up*Time.deltaTime*-50) ;
	}
}
