using UnityEngine;
using System.Collections;


[System.Serializable]
public class EnemyTankLogic : MonoBehaviour {
	
	public Rigidbody myProjectile;
	public Transform myBomb, myTarget, myExplosion;
	public LayerMask myLayerMask = -1, wpLayerMask = -1, targetLayerMask = -1, levelLayerMask = -1;
	
	public Collider myCollider;
	public SphereCollider myTrigger;
	public float myHuntRadius = 150f;
	
	public Renderer myMesh;
	public Transform myT;
	public Rigidbody myR;
	public Collider myC;
	public Transform myMuzzle;
	public Light myLight;
	
	public string myName = "";
	
	public ParticleEmitter mySmoke;
	
	public Transform myShootFrom;
	
	public int myHealth = 50;
	int myStartHealth = 0;
	public float mySpeed = 5f, myTurnSpeed = 5f, nextFire = 3f, nextBomb = 10f;
	public bool canDropBombs = false;
	
	RaycastHit hit;
	bool amDead = false;
	
	public Transform myNextWP;
	public Collider[] myWayPoints;
	Transform tempHuntWP;
	public float nextFireUpdate = 0f, nextBombUpdate = 0f;
	public int numBombs = 3;
	
	public GameLogic GameLogic;
	public Material myDamageMaterial;
	public Renderer myRenderer;
	
	public System.Collections.ArrayList locations = new System.Collections.ArrayList();
	
	Vector3 pos;
	Vector3 myPos;
	float hntDist;
	Vector3 pos2;
	
	//------------------------------------
	public IEnumerator muzzleFlash() {
		
		if (myMuzzle) {
			myMuzzle.Rotate(0, 0, Random.Range(0, 360));
			myMuzzle.localScale = Vector3.one;
			yield return new WaitForSeconds(0.05f);
			myMuzzle.localScale = Vector3.zero;
		} else if (myLight) {
			myLight.enabled = true;
			yield return new WaitForSeconds(0.05f);
			myLight.enabled = false;
		}
		
	}
	
	
	
	//------------------------------------
	
	public void Start () {
		
		if (mySmoke) mySmoke.emit = false;
		if (myMuzzle) myMuzzle.localScale = Vector3.zero;
		
		// The trigger sphere and the waypoint search share myHuntRadius, so a change to one moves
		// both.
		myTrigger.radius = myHuntRadius;
		
		// Waypoints are gathered once, around the spawn position, so later waypoint choices come
		// only from this set.
		myWayPoints = Physics.OverlapSphere(myT.position, myHuntRadius, wpLayerMask.value);
		myNextWP = null;
		// Start health is captured before the difficulty multiplier, so on hard the health ratio
		// begins at 2.0 and smoke starts only once health falls below 0.45 of the unscaled value.
		myStartHealth = myHealth;
		
		if (GameManager.opt_gameDifficulty == 3) {
			// Hard doubles health: 50 becomes 100.
			myHealth = myHealth*2;
			nextFireUpdate = 2f;
			nextBombUpdate = 4f;
			nextBomb = 4f;
			numBombs = 9;
		} else if (GameManager.opt_gameDifficulty == 2) {
			// Medium scales by 1.5 and truncates: 50 becomes 75, 51 becomes 76.
			myHealth = (int)(myHealth * 1.5f);
			nextFireUpdate = 3f;
			nextBombUpdate = 6f;
			nextBomb = 6f;
			numBombs = 6;
		} else {
			nextFireUpdate = 4f;
			nextBombUpdate = 10f;
			nextBomb = 10f;
			numBombs = 3;
		}
		
		// The General fires less often: hard's 2 seconds becomes 3.
		if (myName == "General")
			nextFireUpdate *=1.5f;
		
		nextFire = nextFireUpdate;
		
		
		setNextWP();
		
	}

	//------------------------------------
	
	public void setNextWP () {
		
		Transform tempWP = null;
		RaycastHit hit = new RaycastHit();
	
		locations.Clear();
	
		foreach (Collider wp in myWayPoints) {
			if (myNextWP != wp.transform) {
				// we are checking for walls via a linecast from the tank to the waypoint
				
				pos = wp.transform.position;
				// Both ends of the linecast are flattened to height 2 so that waypoint height does
				// not affect the wall check.
				pos.y = 2;
				
				myPos = myT.position;
				myPos.y = 2;
				
				// we do not want to check any waypoint that is outside the hunt radius
				if (Vector3.Distance(pos, myPos) > myHuntRadius) continue;
				
				if (Physics.Linecast (pos, myPos, out hit, levelLayerMask.value)) {
					continue;
				}
				
					wpLoc wL = new wpLoc();
					wL.wpLocation = wp.transform;
					locations.Add(wL);
					
					wL = null;
			 }
		 }
		
		
		if (locations.Count > 0) {
			// there is a valid waypoint in the radius so that's all we need (cheaper)
			tempHuntWP = null;
			
			int locCount = locations.Count;
			// The integer overload of Random.Range excludes its upper bound, so every location
			// can be picked.
			int rand = Random.Range(0, locCount);
			wpLoc tempLoc = (wpLoc)locations[rand];
			
			// Entries equal to myNextWP were already skipped when the list was built, so this loop
			// only repeats while two colliders share a transform.
			while (myNextWP == tempLoc.wpLocation) {
				rand = Random.Range(0, locCount);
				tempLoc = (wpLoc)locations[rand];
			}
			
			myNextWP = tempLoc.wpLocation;
					
		} else {
			// we need to get a new waypoint
			// first, get the waypoint that is closest to us outside the sphere
			// (or closest to where we think the waypoint is)
			
			// this locates the waypoint outside the hunt radius
			if (tempHuntWP == null) {
				// Nearest waypoint to the tank, excluding the current target; tempHuntWP is kept
				// between calls until a reachable waypoint is found again.
				float huntLoc = 99999.9f;
				foreach (Collider wp in myWayPoints) {
					if (wp.transform != myNextWP) {
						hntDist = Vector3.Distance(wp.transform.position, myT.position);
						if (hntDist < huntLoc) {
							tempHuntWP = wp.transform;
							huntLoc = hntDist;
						}
					}
				}
			}
			
			// this locates the waypoint inside the hunt radius that is closest to the waypoint
			// outside the hunt radius (as it is the best choice we have)
			
			tempWP = null;
			
			float near = 99999.9f;
			float checkD = 0f;
			
			// myPos here is the value left by the first loop, which runs only when myWayPoints is
			// non-empty.
			foreach (Collider wp in GameLogic.allWayPoints) {
				
				if (wp.transform != myNextWP) {
				// we are checking for walls via a linecast from the tank to the waypoint
				
				pos = wp.transform.position;
				pos.y = 2;
				
				// we do not want to check any waypoint that is outside the hunt radius
				if (Vector3.Distance(pos, myPos) > myHuntRadius) continue;
				
				if (Physics.Linecast (pos, myPos, out hit, levelLayerMask.value)) {
					continue;
				} else {
				// found our new way point
				
					checkD = Vector3.Distance(pos, tempHuntWP.position);
					if (checkD < near) {
						tempWP = wp.transform;
						near = checkD;
					}
					
				}
				 }
			 }
			
			
			// we havent checked all waypoints for walls, but this is better than not
			// moving at all because we couldnt find a valid waypoint
			
			if (tempWP) myNextWP = tempWP;
		}
		
	}
	
	
	//------------------------------------
		
	public void dropBomb () {
		Vector3 bombPos = myT.position;
		bombPos.y = 2f;
		Transform bomb = Instantiate (myBomb, bombPos, Quaternion.identity);
		// RequireReceiver logs an error if the bomb has no ignoreMe handler; the bomb is handed
		// our collider.
		bomb.gameObject.SendMessage("ignoreMe", myCollider, SendMessageOptions.RequireReceiver);
		numBombs -= 1;
		// Bomb spacing counts from the drop time, on the fixed-step clock.
		nextBomb = Time.fixedTime + nextBombUpdate;
	}

	//------------------------------------
	
	public void ApplyDamage (int amt) {
		
		if (!amDead) {
			
			myHealth -= amt;
			
			
			// Health exactly 0 still counts as alive, so death needs health below zero.
			if (myHealth < 0) {
				amDead = true;
				GameManager.killsTanks += 1;
				// Difficulty values other than 1, 2 or 3 count the kill but add no score.
				if (GameManager.opt_gameDifficulty == 1) GameManager.playerScore += 100;
				else if (GameManager.opt_gameDifficulty == 2) GameManager.playerScore += 250;
				else if (GameManager.opt_gameDifficulty == 3) GameManager.playerScore += 500;
				
				GameLogic.instance.EM.SpawnExplosion(12, myT.position, 2f);
				
				// The smoke is detached before Destroy so it survives the tank, and emission is
				// stopped so it only shows the particles already emitted.
				mySmoke.transform.parent = null;
				mySmoke.emit = false;
				
				Destroy(gameObject);
				
			} else {
				
				// Smoke turns on once, when health drops below 45% of start health; it is never
				// turned off while the tank is alive.
				if ((float)myHealth/(float)myStartHealth < 0.45f && !mySmoke.emit) mySmoke.emit = true;
				
				if (myTarget != GameLogic.myMainTank) myTarget = GameLogic.myMainTank;
				
				// Damage makes the tank target the player; an ordinary tank drives straight at it,
				// while the General clears its waypoint.
				if (myName == "General") myNextWP = null;
				else myNextWP = myTarget;
				
			}
		}	
	}
	
	//--------------------------------------------
	
	public void OnTriggerEnter (Collider other) {
		
		Transform R = other.transform.root;
		// The player is noticed only while visible; the General skips the line-of-sight check.
		if (R.CompareTag("player") && GameLogic.instance.myMainTankLogic.amVisible) {
			if (myName == "General") {
				myTarget = other.transform.root;
				myNextWP = null;
			} else {
			
				RaycastHit hit = new RaycastHit();
				
				if (Physics.Linecast(myT.position, R.position, out hit, targetLayerMask.value)) {
					// The linecast must hit something other than level geometry; a clear path with
					// no hit does not set a target.
					if (!hit.transform.CompareTag("level")) {
						myTarget = other.transform.root;
						myNextWP = myTarget;
					}
				}
			}
		}
			
		
	}
	
	//--------------------------------------------
	
	public void OnTriggerExit (Collider other) {
		
		Transform R = other.transform.root;
		if (R.CompareTag("player")) {
			myTarget = null;
			// Losing the player sends the tank back to its waypoint search.
			setNextWP();
		}
		
	}
	//--------------------------------------------
	
	
	public void OnCollisionEnter (Collision collision) {
		if (collision.transform.CompareTag("player")) ApplyDamage(10);
	}

}
