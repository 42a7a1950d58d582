using UnityEngine;

[System.Serializable]
public class TimedObjectDestructor : MonoBehaviour {
	
	// This script destroys the GameObject that it is attached to after
	// a pre-determined amount of time
	public float timeOut = 1.0f ;
	public bool detachChildren = false;
	
	public void Awake () {
		// Destroy the gameObject after timeOut seconds
		Invoke("DestroyNow", timeOut);
	}
	
	/// <summary>
	/// Plays the attached sound only when sound effects are enabled and an AudioSource is present.
	/// </summary>
	public void Start () {
		if (GameManager.instance.can_sfx() && audio) audio.Play();
	}
	
	public void DestroyNow() {
		// Detaching keeps the children alive after the parent is destroyed.
		if(detachChildren) {
			transform.DetachChildren();
		}
		DestroyObject(gameObject);
	}
}
