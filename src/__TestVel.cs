using UnityEngine;

[System.Serializable]
public class __TestVel : MonoBehaviour {

	// Use this for initialization
	public void Start () {
		// Starts the rigidbody moving at 10 units per second along world z.
		rigidbody.velocity = new Vector3(0,0,10) ;
	}
}
