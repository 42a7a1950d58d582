/*
 * Runs a stationary enemy tower that targets the player tank and falls to accumulated damage.
 * Awake records starting health; Start registers the tower in GameLogic's enemy list, sets a
 * shooting point five units up and picks the fire interval by difficulty. ApplyDamage starts smoke
 * below 45 percent health and, on death, scores, spawns an explosion and an ammo pickup, then
 * destroys the tower. Trigger callbacks set and clear myTarget.
 */
using UnityEngine;

[System.Serializable]
public class EnemyTowerLogic : MonoBehaviour {
	
	public Rigidbody myProjectile;
	public Transform myTarget;
	public LayerMask myLayerMask = -1;
	
	public Collider myCollider;
	public Renderer myMesh;
	public GameObject myIcon;
	public Transform myTurret;
	public Transform myShoot;
	
	public ParticleEmitter mySmoke;
	public Vector3 myShootFrom;
	
	int myHealth = 50;
	int myStartHealth = 0;
	public float nextFire = 3f;
	
	RaycastHit hit;
	bool amDead = false;
	public float nextFireUpdate = 0f;
	
	// Use this for initialization
	
	public void Awake () {
		
		
		renderer.castShadows = true;
		renderer.receiveShadows = true;
		
		mySmoke.emit = false;
		// Recorded before any damage, so the 45 percent smoke ratio divides by the full 50.
		myStartHealth = myHealth;
	}
	//----------------------------------------------------------
	public void Start () {
	
		GameLogic.instance.enemyList.Add(this);
		myShootFrom = transform.position;
		myShootFrom.y = transform.position.y + 5;
		
		if (GameManager.opt_gameDifficulty == 1) nextFireUpdate = 3f;
		else if (GameManager.opt_gameDifficulty == 2) nextFireUpdate = 2f;
		else if (GameManager.opt_gameDifficulty == 3) nextFireUpdate = 1f;
		
		// The first shot waits three extra seconds; on difficulty 2 at fixedTime 10, nextFire
		// becomes 15. Other difficulty values leave the interval at 0.
		nextFire = Time.fixedTime + nextFireUpdate + 3f;
		
	}
		
	//----------------------------------------------------------
	
	public void ApplyDamage (int amt) {
		
		myHealth -= amt;
		
		// Damage is still subtracted after death; amDead keeps the score and spawn from happening
		// twice and the detached smoke from starting again.
		if (myHealth < 0 && !amDead) {
			amDead = true;
			GameManager.killsTowers += 1;
			if (GameManager.opt_gameDifficulty == 1) GameManager.playerScore += 150;
			else if (GameManager.opt_gameDifficulty == 2) GameManager.playerScore += 100;
			else if (GameManager.opt_gameDifficulty == 3) GameManager.playerScore += 150;
			
			GameLogic.instance.EM.SpawnExplosion(9, transform.position, 2f);
			// The pickup drops 3.2 units below the tower's origin.
			Instantiate(GameLogic.instance.pickupAmmo, new Vector3(transform.position.x, transform.position.y - 3.2f, transform.position.z), Quaternion.identity);
			// Unparented first so the smoke object survives Destroy(gameObject) below.
			mySmoke.transform.parent = null;
			mySmoke.emit = false;
			
			Destroy(gameObject);
		} else if (!amDead && (float)myHealth/(float)myStartHealth < 0.45f && !mySmoke.emit) mySmoke.emit = true;
	}
	
	//--------------------------------------------
	
	public void OnTriggerEnter (Collider other) {
		
		Transform R = other.transform.root;
		// Only targets the player while its amVisible flag is set.
		if (R.CompareTag("player") && GameLogic.instance.myMainTankLogic.amVisible) myTarget = GameLogic.instance.myMainTank;
		
		
	}
	
	//--------------------------------------------
	
	public void OnTriggerExit (Collider other) {
		
		Transform R = other.transform.root;
		if (R.CompareTag("player")) myTarget = null;
		
	}
	

}
