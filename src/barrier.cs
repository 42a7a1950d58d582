/*
 * Shrinks this barrier's Y scale by 0.1 on each hit from a playerShard-tagged collider, and
 * destroys it once Y reaches 0.2 or less.
 */
using UnityEngine;

[System.Serializable]
public class Barrier : MonoBehaviour {
	
	public Transform		myT;
	

	public void OnCollisionEnter(Collision collision){
		if (collision.transform.CompareTag("playerShard")){
			if (myT.localScale.y > 0.2f)  {
				Vector3 scale = myT.localScale ;
				scale.y = myT.localScale.y -0.1f ;
				myT.localScale = scale ;
			} else Destroy(gameObject) ;
			
		}
	}
}
