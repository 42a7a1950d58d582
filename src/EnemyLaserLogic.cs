/*
 * A laser turret. On Start it adds itself to GameLogic's enemyLaserList and sets its first fire
 * time from the difficulty. While the player's tank is inside its trigger and visible, it keeps
 * that tank as myTarget. Damage lowers its health, and on death it adds a kill and score, spawns
 * explosion 9 and destroys itself.
 */
using UnityEngine;

/// <summary>
/// A laser turret. GameLogic aims and fires it at myTarget while the target is in its trigger;
/// shot down like a tower.
/// </summary>
[System.Serializable]
public class EnemyLaserLogic : MonoBehaviour {
	
	public Transform myTarget;
	public Transform myShootFrom;
	public Transform myLaser;
	public AudioSource myAudio;
	
	public float myDamageAmount = 1f;
	public float myDuration = 0.5f;
	public float myLaserLife = 0f;
	public float nextFire = 3f;
	public float nextFireUpdate = 0f;
	
	int myHealth = 50;
	bool amDead = false;
	
	//----------------------------------------------------------
	public void Start () {
		
		GameLogic.instance.enemyLaserList.Add(this);
		myLaserLife = myDuration;
		
		// Difficulty 1, 2 or 3 gives a gap of 3, 2 or 1 seconds. At difficulty 2 and fixedTime 10,
		// the first shot is due at 15. Any other value keeps 0, giving a 3-second delay.
		if (GameManager.opt_gameDifficulty == 1) nextFireUpdate = 3f;
		else if (GameManager.opt_gameDifficulty == 2) nextFireUpdate = 2f;
		else if (GameManager.opt_gameDifficulty == 3) nextFireUpdate = 1f;
		
		nextFire = Time.fixedTime + nextFireUpdate + 3f;
	}
	
	//----------------------------------------------------------
	public void ApplyDamage (int amt) {
		
		myHealth -= amt;
		
		// The test is strictly below 0, so 50 damage leaves the health at 0 and the turret
		// survives. amDead stops a second hit from scoring again before Destroy takes effect.
		if (myHealth < 0 && !amDead) {
			amDead = true;
			GameManager.killsLasers += 1;
			if (GameManager.opt_gameDifficulty == 1) GameManager.playerScore += 150;
			else if (GameManager.opt_gameDifficulty == 2) GameManager.playerScore += 100;
			else if (GameManager.opt_gameDifficulty == 3) GameManager.playerScore += 150;
			
			GameLogic.instance.EM.SpawnExplosion(9, transform.position, 2f);
			
			Destroy(gameObject);
		}
	}
	
	//--------------------------------------------
	public void OnTriggerEnter (Collider other) {
		
		// It checks the root, so a hit on any child collider of the tank counts.
		Transform R = other.transform.root;
		if (R.CompareTag("player") && GameLogic.instance.myMainTankLogic.amVisible) myTarget = GameLogic.instance.myMainTank;
	}
	
	//--------------------------------------------
	public void OnTriggerExit (Collider other) {
		
		Transform R = other.transform.root;
		if (R.CompareTag("player")) myTarget = null;
	}
}
