/*
 * Throws the player upward when the player's root enters this trigger. After 0.25 s it applies an
 * impulse of 5 times the lift height: 700 in campaign mode, 800 otherwise. The throwing flag
 * ignores new entries until 2 s after the push.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class ElevatorLogic : MonoBehaviour {
	
	private float	myLiftHeight = 60;
	
	private	bool throwing = false ;
	
	public void Start() {
		if (GameManager.campaignMode) myLiftHeight = 140 ;
		else myLiftHeight = 160 ;
	}
	
    public void OnTriggerEnter(Collider other) {
		if (!throwing && other.transform.root.tag == "player") {
			throwing = true ;
			StartCoroutine(throwPlayer(other.transform.root.rigidbody));
		}
    }
    
    public IEnumerator throwPlayer( Rigidbody rb ) {
    	yield return new WaitForSeconds(0.25f);

        Vector3 pushVec =  Vector3.up *myLiftHeight ;
    	
    	rb.AddForce(pushVec*5,ForceMode.Impulse);
    	
    	yield return new WaitForSeconds(2);
    	throwing = false ;
    } 
}
