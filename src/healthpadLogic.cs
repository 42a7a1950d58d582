/*
 * Controls a health pad's visuals: setIcon activates or deactivates the icon only when its state
 * differs, and setParticles sets emission to 300 when on or 50 when off.
 */
using UnityEngine;

[System.Serializable]
public class HealthPadLogic : MonoBehaviour {
	
	public	GameObject		myIcon ; //inactive by default due to scene edits...
	public	ParticleEmitter	myParticles ;
	
	public void setIcon(bool state ) {
		if (myIcon.active != state) myIcon.active  = state ;
	}
	public void setParticles(bool state) {
		if (state)  {
			myParticles.minEmission = myParticles.maxEmission = 300 ;
		} else {
			myParticles.minEmission = myParticles.maxEmission = 50 ;
			
		}
	
	}
}
