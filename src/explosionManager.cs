/*
 * Spawns the detonator prefab at index id, raised by offset on Y. It sets that instance's
 * Detonator detail to detailLevel and destroys it after explosionLife seconds.
 */
using UnityEngine;

[System.Serializable]
public class explosionManager : MonoBehaviour {

	public GameObject[]	detonatorPrefabs ;
	public	GameObject currentDetonator ;
	public 	float explosionLife	= 10;

	public	float detailLevel = 1.0f ;
	
	public void SpawnExplosion (int id, Vector3 pos, float offset) {
		currentDetonator = detonatorPrefabs[id];
		pos.y = pos.y+offset ;
    	GameObject explosion = Instantiate(currentDetonator, pos, Quaternion.identity);
    	
    	((Detonator)explosion.GetComponent("Detonator")).detail = detailLevel ;
    	
    	Destroy(explosion, explosionLife);
    		
    }
}
