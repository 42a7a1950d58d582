/*
 * Any object entering the trigger starts MenuLogic's selectMiniTank coroutine.
 */
using UnityEngine;

[System.Serializable]
public class miniTankController : MonoBehaviour {
	public MenuLogic logic;
	
	public void OnTriggerEnter (Collider other) {
		logic.StartCoroutine(logic.selectMiniTank());
	}

}
