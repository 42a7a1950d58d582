/*
 * Controls the player's tank in a Unity scene. It fires shells and rockets, counts down ammo,
 * rockets and health in the static GameManager counters, and switches the camera between first and
 * third person. It handles collisions, pickups, healing pads and the area exit, and runs a death
 * sequence with a countdown before respawning on a random "Respawn" point. Much of the behaviour
 * runs as coroutines that change the shared flags canDrive, amVisible and haveTriggered.
 * ApplyDamage, reSpawn, doCountDown and dropFlags run in order on death, and camShake and shutDown
 * work on the same camera pivot and rigidbody.
 */
using UnityEngine;
using System;
using System.Collections;
using Random = UnityEngine.Random;

[Serializable]
[RequireComponent(typeof(Rigidbody))]
public class TankControls : MonoBehaviour{

	public bool amVisible=false;
	
	public Transform myMuzzle;
	public Light myMuzzleLight;
	
	
	public float normalizedSpeedX=0; //The current rotational speed of the ship, normalised
	public float normalizedSpeedY=0;
	
	public float sensitivity=0.5f;
	public float turnSpeed=5;
	public int speedBooster=500;
	
	public float nextJump=0;
	public float nextFireAmmo=0;
	public float nextFireRocket=0;
	public float nextCamChange=0;	
	
	public float myNormalMass=8;
	
	public Animation myAnimation;
	public bool airborne=true;
	public bool canDrive=false;
	public bool haveTriggered=false;
	public Transform tankCamera;
	public Transform cameraPivotFull;
	
	
	public Transform myTankFull;
	public Transform myTankFP;
	public GameObject myBarrel;
	public bool amFP=false;
	public Vector3 myFPcampos;
	public Vector3 myCampos;
	
	public GameObject crosshair;
	public GameObject myShadow;
	/// <summary>
	/// Starts at -3 so the first frame spent on a healing pad heals at once. It is not reset on
	/// leaving a pad, so a later visit carries on from whatever time is left.
	/// </summary>
	private float myHealthWait=0-3;
	public GameObject mySight;
	
	//Drag to apply when going fast.
	public float sqrdSpeedThresholdForDrag=25;
	public float superDrag=2;
	public float fastDrag=0.5f;
	//Drag to apply when going slow.
	public float slowDrag=0.01f;

	//Angular drag to apply when spinning fast.
	public float sqrdAngularSpeedThresholdForDrag=5;
	public float superADrag=32;
	public float fastADrag=16;
	//Angular drag to apply when spinning slow.
	public float slowADrag=0.1f;
	
	public float tiltAmount=1;
	
	public Collider myCollider;
	public Transform myShootFrom;
	public Transform myRocketShootFrom;
	
	public Rigidbody myProjectile;
	public Rigidbody myRocket;
	public Transform myFanLeft;
	public Transform myFanRight;
	
	public AudioSource AudioHit;
	public AudioClip[] AudioHitlist;

	public Rigidbody myRB;
	
	public Transform myT;
	
	public int airTimer=0;
	
	public GameLogic GameLogic;
	
	public float myFireRate=0.2f;
	public float myArmourStrength=1;
	
	/// <summary>
	/// Adjusts turnSpeed by the turn-sensitivity option: setting 0 takes off 25, setting 2 adds 25,
	/// and any other value leaves it unchanged. The muzzle flash starts hidden at zero scale with
	/// its light off.
	/// </summary>
	public void Awake(){
		myMuzzleLight.enabled=false;
		switch (GameManager.opt_turnSensitivity){
			case 0:turnSpeed=turnSpeed-25;break;
			case 1:break;
			case 2:turnSpeed=turnSpeed+25;break;
			default:break;			
		}
		myMuzzle.localScale = Vector3.zero;
	}
	
	public void Start (){
		crosshair=GameObject.Find("crosshair");
		// The crosshair is only shown in first-person mode, and setTankVisibility turns it back on
		// there.
		crosshair.active=false;
		myRB.mass=myNormalMass;
		setShadow();
		setTankVisibility();
		GameManager.instance.AudioList.PlayClip("respwn");
		normalizedSpeedX=0;
		normalizedSpeedY=0;
		amVisible=true;
		haveTriggered=false;
	}
	
	private bool ammoLow=false;
	private bool rocketsLow=false;
	private bool healthLow=false;
	
	private Rigidbody instantiatedProjectile;
	/// <summary>
	/// The shell gets an impulse of 150 plus the tank's absolute z velocity, with a small downward
	/// push. For example, at z velocity -10 the forward impulse is 160. The flash is a muzzle model
	/// shown at full scale with a random roll, plus its light, for 0.05 seconds.
	/// </summary>
	public IEnumerator fireProjectile (){
		instantiatedProjectile=Instantiate(myProjectile, myShootFrom.position, myShootFrom.rotation);
		GameManager.instance.AudioList.PlayClip("fire");
		myMuzzle.Rotate(0, 0, Random.Range(0,360));
		myMuzzle.localScale = Vector3.one;
		myMuzzleLight.enabled = true;
		myAnimation.Play();
		// Stops the new shell from hitting the tank that fired it.
		Physics.IgnoreCollision(instantiatedProjectile.collider, myCollider);
		instantiatedProjectile.AddForce(instantiatedProjectile.transform.forward*(150 + Mathf.Abs(myRB.velocity.z))+Vector3.up*-1.3f, ForceMode.Impulse);
		GameManager.playerAmmo--;
		GameManager.playerShots++;
		// Zero ammo sets the "off" display. From 1 to 19 it sets "low", and the voice warning
		// plays only once until an ammo pickup clears ammoLow.
		if (GameManager.playerAmmo<1) GameLogic.instance.StartCoroutine(GameLogic.instance.swapAmmoSP("off"));
		else if (GameManager.playerAmmo<20) {
			GameLogic.instance.StartCoroutine(GameLogic.instance.swapAmmoSP("low"));
			if (!ammoLow){
				GameManager.instance.AudioList.PlayVO("ammo_low");
				ammoLow=true;
			}
		}
		// Gives the time of the next allowed shot, measured on the fixed-time clock.
		nextFireAmmo=Time.fixedTime+myFireRate;
		yield return new WaitForSeconds(0.05f);
		myMuzzleLight.enabled = false;
		myMuzzle.localScale = Vector3.zero;
    }

	public Rigidbody instantiatedProjectileR;
	/// <summary>
	/// Same flow as fireProjectile, but with no impulse or muzzle flash and a fixed 1.5 second
	/// cooldown.
	/// </summary>
	public void fireRocket(){
        instantiatedProjectileR=Instantiate(myRocket, myRocketShootFrom.position, myRocketShootFrom.rotation);
		GameManager.instance.AudioList.PlayClip("fireMissile");
		Physics.IgnoreCollision(instantiatedProjectileR.collider, myCollider);
		GameManager.playerRockets--;
		GameManager.playerShots++;
		if (GameManager.playerRockets<1) GameLogic.instance.StartCoroutine(GameLogic.instance.swapRocketSP("off"));
		else if (GameManager.playerRockets<2) {
			GameLogic.instance.StartCoroutine(GameLogic.instance.swapRocketSP("low"));
			if (!rocketsLow){
				GameManager.instance.AudioList.PlayVO("rockets_low");
				rocketsLow=true;
			}
		}
		nextFireRocket=Time.fixedTime+1.5f;
	}

	/// <summary>
	/// First person hides the full tank model and fans, shows the first-person model and crosshair,
	/// and cuts tilt to 0.1. It zeroes the camera pitch and the pivot's forward offset. Third
	/// person restores the model, a 14.3 degree camera pitch and a tilt of 1.
	/// </summary>
	public void setTankVisibility(){//toggle full body camera mode (3rd or 1st person)
		if (amFP){
			myTankFull.gameObject.active=false;
			myTankFP.gameObject.active=true;
			tankCamera.localPosition=myFPcampos;
			tankCamera.transform.eulerAngles=new Vector3(0, tankCamera.transform.eulerAngles.y, tankCamera.transform.eulerAngles.z);
			cameraPivotFull.localPosition=new Vector3(cameraPivotFull.localPosition.x, cameraPivotFull.localPosition.y, 0);
			cameraPivotFull.localRotation=new Quaternion(cameraPivotFull.localRotation.x, 0, cameraPivotFull.localRotation.z, cameraPivotFull.localRotation.w);
			mySight.active=false;
			crosshair.active=true;
			tiltAmount=0.1f;
			if (myFanLeft) myFanLeft.gameObject.active=false;
			if (myFanRight) myFanRight.gameObject.active=false;
		}else{
			myTankFull.gameObject.active=true;
			myTankFP.gameObject.active=false;
			tankCamera.localPosition=myCampos;
			tankCamera.transform.eulerAngles=new Vector3(14.3f, tankCamera.transform.eulerAngles.y, tankCamera.transform.eulerAngles.z);
			mySight.active=true;
			crosshair.active=false;
			tiltAmount=1;
			if (myFanLeft) myFanLeft.gameObject.active=true;
			if (myFanRight) myFanRight.gameObject.active=true;
		}
	}
	
	public void setShadow(){
	}
	
	/// <summary>
	/// Damage only counts while canDrive is true. reSpawn clears canDrive at once, so hits taken
	/// during the death sequence are ignored. In beta mode health is not reduced, but the sound,
	/// display and shake still run.
	/// </summary>
	public void ApplyDamage(float amt){
		if (canDrive){
			playHit();
			if (!GameManager.beta){
				amt=amt*myArmourStrength;
				// Armour scales the damage before it is cast to int and subtracted. For example,
				// 25 damage at armour 1.5 removes 37 points.
				GameManager.playerHealth=(int)(GameManager.playerHealth-amt);
			}
			if (GameManager.playerHealth<0) GameManager.playerHealth=0;
			GameLogic.instance.swapHealthSP();
			if (GameManager.playerHealth<1) {//you are dead.
				// Respawn only starts while a life remains. With zero lives the tank stays where
				// it is at zero health.
				if (GameManager.playerLives>0) {
					StartCoroutine(camShake(0.6f));
					StartCoroutine(reSpawn());
				}
			}else{
				// The scaled amount picks the shake. For example, 40 damage at armour 1 gives 40,
				// which is over 30, so the shake lasts 0.4 seconds.
				if (amt>30) StartCoroutine(camShake(0.4f));
				else StartCoroutine(camShake(0.2f));
			}
			// The warning plays once per low-health spell. OnTriggerStay clears healthLow once
			// healing lifts health above 40.
			if (GameManager.playerHealth<40 && !healthLow){
				healthLow=true;
				GameManager.instance.AudioList.PlayVO("warning");
			}
		}
	}
	
	/// <summary>
	/// Same as ApplyDamage but with no hit sound and always the lightest shake.
	/// </summary>
	public void ApplyDamageLaser(float amt){
		if (canDrive){
			if (!GameManager.beta){
				amt=amt*myArmourStrength;
				GameManager.playerHealth=(int)(GameManager.playerHealth-amt);
			}
			if (GameManager.playerHealth<0) GameManager.playerHealth=0;
			GameLogic.instance.swapHealthSP();
			if (GameManager.playerHealth<1) {//you are dead.
				if (GameManager.playerLives>0) {
					StartCoroutine(camShake(0.6f));
					StartCoroutine(reSpawn());
				}
			}else{
				StartCoroutine(camShake(0.1f));
			}
			if (GameManager.playerHealth<40 && !healthLow){
				healthLow=true;
				GameManager.instance.AudioList.PlayVO("warning");
			}
		}
	}	
	
	public void playHit(){
		if (GameManager.instance.can_sfx()){
			// Random.Range with int bounds excludes the upper bound, so one of the first five
			// clips (indices 0 to 4) is picked. The list needs at least five entries.
			AudioHit.clip=AudioHitlist[UnityEngine.Random.Range(0,5)];
			AudioHit.Play();
		}
	}
	
	private bool resetting=false;
	/// <summary>
	/// The resetting flag blocks calls that overlap. Game logic and driving are restored only when
	/// a spawn point exists. If none is tagged "Respawn", both stay off and resetting stays true,
	/// so later calls do nothing.
	/// </summary>
	public void resetTank(){
		if(resetting==false){
			resetting=true;
			GameLogic.runGameLogic=false;
			canDrive=false;
			myRB.velocity=Vector3.zero;
			GameObject [] spawnPointsNoAlpha = GameObject.FindGameObjectsWithTag("Respawn");
			if (spawnPointsNoAlpha.Length>0){
				var rndSpawn=Random.Range(0,spawnPointsNoAlpha.Length);
				Vector3 tempVector=spawnPointsNoAlpha[rndSpawn].transform.position;
				Quaternion tempRot=spawnPointsNoAlpha[rndSpawn].transform.rotation;
				// The tank is dropped from 3 units above the spawn point.
				tempVector.y=tempVector.y+3;
				myT.position=tempVector;
				myT.rotation=tempRot;
				// Keeps GameLogic's stored heading matched to the new rotation.
				GameLogic.euler.y=myT.eulerAngles.y;
				myRB.velocity=new Vector3(0,0,0);
				normalizedSpeedX=0;
				normalizedSpeedY=0;
				canDrive=true;
				GameLogic.runGameLogic=true;
				resetting=false;
			}
		}
	}
	
	/// <summary>
	/// Hides every part of the tank, waits 2 seconds and then spends a life. If lives remain, it
	/// drops carried flags, runs the 3-second countdown and places the tank on a random spawn point
	/// with full health. If that was the last life, the tank stays hidden and cannot drive.
	/// </summary>
	public IEnumerator reSpawn(){
		amVisible=false;
		canDrive=false;
		GameManager.playerHealth=100;
        GetComponent<AudioSource>().volume=0.05f;
		myRB.velocity=Vector3.zero;
		GameLogic.EM.SpawnExplosion(0, myT.position, 2f);
		Vector3 tempV3=cameraPivotFull.localPosition;
		tempV3.z=0;
		cameraPivotFull.localPosition=tempV3;
		if (myFanLeft) myFanLeft.gameObject.active=false;
		if (myFanRight) myFanRight.gameObject.active=false;
		myTankFull.gameObject.active=false;
		myTankFP.gameObject.active=false;
		myBarrel.active=false;
		mySight.active=false;
		crosshair.active=false;
		myShadow.active=false;
		yield return new WaitForSeconds(2);
		GameManager.playerLives--;
		if (GameManager.playerLives>0){
			StartCoroutine(dropFlags());
			
			GameLogic.StartCoroutine(GameLogic.swapLivesSP());
			// Waits for the whole countdown before moving the tank.
			yield return StartCoroutine(doCountDown());
			
			GameObject [] spawnPointsNoAlpha = GameObject.FindGameObjectsWithTag("Respawn");
			if (spawnPointsNoAlpha.Length>0){
				var rndSpawn=Random.Range(0,spawnPointsNoAlpha.Length);
				Vector3 tempVector=spawnPointsNoAlpha[rndSpawn].transform.position;
				Quaternion tempRot=spawnPointsNoAlpha[rndSpawn].transform.rotation;
				tempVector.y=tempVector.y+3;
				myT.position=tempVector;
				myT.rotation=tempRot;
				GameLogic.euler.y=myT.eulerAngles.y;
				myRB.velocity=new Vector3(0,0,0);
				normalizedSpeedX=0;
				normalizedSpeedY=0;
				GameManager.playerHealth=100;
				GameLogic.swapHealthSP();
				setTankVisibility();
				myBarrel.active=true;
				setShadow();
				canDrive=true;
				amVisible=true;
			}
		}
	}
	
	/// <summary>
	/// Shows the respawn message counting down from 3, one step per second, for three seconds in
	/// all.
	/// </summary>
	public IEnumerator doCountDown(){
		GameLogic.messageText.text="ReSpawn in 3...";
		GameLogic.messageBox.SetActiveRecursively(true);
		yield return new WaitForSeconds(1);
		GameLogic.messageText.text="ReSpawn in 2...";
		yield return new WaitForSeconds(1);
		GameLogic.messageText.text="ReSpawn in 1...";
		yield return new WaitForSeconds(1); 
		GameLogic.messageBox.SetActiveRecursively(false);
	}
	
	private Transform hitTransform;
	
	public void OnCollisionEnter (Collision collision){
		hitTransform=collision.transform;
		if (hitTransform.CompareTag ("level")){
	    	airborne=false;
			airTimer=0;
		}
		if (hitTransform.CompareTag ("enemy")){
			// Every new contact with an "enemy" object costs a fixed 10 damage before armour.
			ApplyDamage(10);
		}
	}

	public void OnCollisionExit (Collision collision){
    	if (collision.transform.CompareTag ("level")){
	    	airborne=true;;
		};
	}
	
	/// <summary>
	/// The haveTriggered flag lets only one trigger be handled at a time. It is cleared one frame
	/// after handling. During the exit's waits it stays set, so other pickups are ignored until the
	/// scene changes. Pickups are ignored while the tank is hidden.
	/// </summary>
	public IEnumerator OnTriggerEnter (Collider other){
		if (amVisible){
			if(haveTriggered==false){
				haveTriggered=true;
				if (other.CompareTag ("pickupAmmo")){
					Destroy(other.gameObject);
					GameManager.playerAmmo+=8;
					GameLogic.StartCoroutine(GameLogic.swapAmmoSP("pickup"));
					GameManager.playerScore+=50;
					GameManager.instance.AudioList.PlayClip("ammo");
					ammoLow=false;
			    } else if (other.CompareTag ("pickupRockets")){
					Destroy(other.gameObject);
					// Rockets per pickup drop as difficulty rises: 4, 4, 3, then 2. Any other
					// difficulty value gives none, but the score still counts.
					if(GameManager.opt_gameDifficulty==0) GameManager.playerRockets+=4;
					else if (GameManager.opt_gameDifficulty==1) GameManager.playerRockets+=4;
					else if (GameManager.opt_gameDifficulty==2) GameManager.playerRockets+=3;
					else if (GameManager.opt_gameDifficulty==3) GameManager.playerRockets+=2;	
					GameLogic.StartCoroutine(GameLogic.swapRocketSP("pickup"));
					GameManager.playerScore+=50;
					GameManager.instance.AudioList.PlayClip("ammo");
					rocketsLow=false;
				} else if (other.CompareTag ("Package")){
					Destroy(other.gameObject);
					GameLogic.StartCoroutine(GameLogic.swapFlagSP());
					// Difficulty 0 gives no score for a package.
					if (GameManager.opt_gameDifficulty==1) GameManager.playerScore+=100;
					else if (GameManager.opt_gameDifficulty==2) GameManager.playerScore+=200;
					else if (GameManager.opt_gameDifficulty==3) GameManager.playerScore+=300;
					GameManager.instance.AudioList.PlayClip("flag");
					GameManager.numPackages--;
					GameManager.killsFlags++;
					// The count of flags carried, which dropFlags scatters again on death.
					flagsCollected++;
					// In campaign mode, collecting the last package makes the exit collider a
					// trigger and switches the exit sign on.
					if (GameManager.campaignMode && GameManager.numPackages==0){
						GameLogic.exitArea.collider.isTrigger=true;
						GameLogic.exitSignOff.active=false;
						GameLogic.exitSignOn.active=true;
						GameManager.instance.AudioList.PlayClip("exitOpen");
					}
			    } else if (other.CompareTag ("exit") && GameManager.numPackages==0){
					canDrive=false;
					GameLogic.exited=true;
					if (GameManager.demo){
						// In demo mode, exit "03" returns to the title scene after 5 seconds. The
						// other exits load the next campaign area, whose scene name is
						// "_Level_Camp_" plus exitName.
						if (GameLogic.exitName=="03"){
							GameLogic.messageText.text="Area Complete!\nPlease purchase the\nfull version to play\nthe final 3 areas.";
							GameManager.instance.AudioList.PlayVO("area_complete");
							GameLogic.messageBox.SetActiveRecursively(true);
							GameManager.instance.AudioListT.parent=null;
							yield return new WaitForSeconds(5);
							Application.LoadLevel("_Title");
						}else if (GameLogic.exitName!="Finished"){
							GameLogic.messageText.text="Area Complete!";
							GameManager.instance.AudioList.PlayVO("area_complete");
							GameLogic.messageBox.SetActiveRecursively(true);
							GameManager.instance.AudioListT.parent=null;
							yield return new WaitForSeconds(3);
							Application.LoadLevel("_Level_Camp_" + GameLogic.exitName);
						}
					}else if (GameLogic.exitName!="Finished"){
						GameLogic.messageText.text="Area Complete!";
						GameManager.instance.AudioList.PlayVO("area_complete");
						GameLogic.messageBox.SetActiveRecursively(true);
						GameManager.instance.AudioListT.parent=null;
						yield return new WaitForSeconds(3); 
						Application.LoadLevel("_Level_Camp_" + GameLogic.exitName);
					}
				}
				yield return 0;
				haveTriggered=false;
			}
		}
	}
	
	
	/// <summary>
	/// While on a pad and below 100 health, heals once every 0.3 seconds. Difficulty 0 adds 2
	/// capped at 100, and other difficulties add 1. Healing only runs below 100, so +1 ends at
	/// exactly 100. For example, 99 becomes 100 on the next tick.
	/// </summary>
	public void OnTriggerStay(Collider other){
		if (other.CompareTag ("Respawn")){
			if (myDust) myDust.emit=false;
			other.SendMessage("setIcon", false);
			if (GameManager.playerHealth<100){
				other.SendMessage("setParticles", true);
				myHealthWait-=Time.deltaTime;
				if (myHealthWait<0) {
					myHealthWait=0.3f;
					if (GameManager.opt_gameDifficulty==0) GameManager.playerHealth=Mathf.Min(GameManager.playerHealth+2,100);
					else GameManager.playerHealth=GameManager.playerHealth+1;
					GameManager.instance.AudioList.PlayClip("health");
					GameLogic.swapHealthSP();
				};
				if (GameManager.playerHealth>40) healthLow=false;
			}else other.SendMessage("setParticles", false);
		}
	}
		
	public void OnTriggerExit (Collider other){
		if (other.CompareTag ("Respawn")){
			other.SendMessage("setIcon", true);
			other.SendMessage("setParticles", false);
			// Dust comes back on leaving a pad only when the level-selection option is 2.
			if (myDust && GameManager.opt_levelSelection==2) myDust.emit=true;
		}
	}
	
	public ParticleEmitter myDust;
	
	private int amShaking=0;	
	private Vector3 start;
	
	/// <summary>
	/// amShaking counts overlapping shakes. Only the first records the pivot's rest position, so
	/// shakes that overlap all return to the same place. The x and y offsets are random within plus
	/// or minus the time left, so they shrink to zero. For example, a 0.4 second shake starts
	/// within 0.4 units. The pivot's z is not touched.
	/// </summary>
	public IEnumerator camShake(float multi){
		float tempV1;
		Vector3 tempV3;
		if (amShaking++==0){
			start=cameraPivotFull.localPosition;
		}
		while (multi>0){
			multi-=Time.deltaTime;
			tempV1=start.y + Random.Range(-multi, multi);
			tempV3=cameraPivotFull.localPosition;
			tempV3.y=tempV1;
			cameraPivotFull.localPosition=tempV3;
			tempV1=start.x + Random.Range(-multi, multi);
			tempV3=cameraPivotFull.localPosition;
			tempV3.x=tempV1;
			cameraPivotFull.localPosition=tempV3;
			yield return 0;
		}
		cameraPivotFull.localPosition=start;
		amShaking--;
	}
	
	/// <summary>
	/// If lives remain, switches to third person and frees the rotation. It then slows the tank
	/// while spinning it until speed is 0.05 or less, and disables this component.
	/// </summary>
	public IEnumerator shutDown(){
		if(GameManager.playerLives>0){
			amFP=false;
			setTankVisibility();
			myRB.freezeRotation=false;
		}
		while (myRB.velocity.magnitude>0.05){
			// The Lerp factor is deltaTime times the speed clamped to 2 to 10. For example, at
			// speed 20 and deltaTime 0.02 the factor is 0.2, so speed falls to 16 in that frame.
			myRB.velocity=Vector3.Lerp(myRB.velocity, Vector3.zero, Time.deltaTime * Mathf.Clamp(myRB.velocity.magnitude,2,10));
			myRB.AddTorque(Vector3.up*33);
			yield return 0;
		}
		enabled=false;
	}
	
	private int flagsCollected=0;
	public LayerMask flagsMask=-1;
    
    /// <summary>
    /// Only runs outside campaign mode. The centre point is clamped into the play area before any
    /// flags are placed.
    /// </summary>
    public IEnumerator dropFlags(){
        Vector2 pos;
        Vector3 newPos;
        float rayHeight;
        Transform fpoint;
        RaycastHit hit;
        if (flagsCollected>0 && !GameManager.campaignMode){
            int loop;
            newPos=myT.position;
            newPos.x=Mathf.Clamp(newPos.x, -250, 250);
            newPos.z=Mathf.Clamp(newPos.z, -255, 250);
            // Rays start 55 above the tank and are 70 long, so they reach 15 below the tank's
            // height. Each flag is set at the height its ray hit.
            rayHeight=myT.position.y+55;
            fpoint=null;
            // Each flag's random spot is within 30 units of the previous flag, because newPos is
            // moved to each placed flag. A chain of flags can therefore drift away from the tank.
            for (loop=1;loop<=flagsCollected;loop++){
            
                // Retries once per frame until the ray hits a "level" surface. If no spot in range
                // ever hits one, this loop keeps going.
                while (true){//get a valid landing for this package.
                    pos=UnityEngine.Random.insideUnitCircle * 30;
                    if (Physics.Raycast(new Vector3(newPos.x+pos.x, rayHeight, newPos.z+pos.y), -Vector3.up, out hit, 70) && hit.transform.CompareTag("level")){//if it's over the level
                        fpoint=Instantiate(GameLogic.packageFlag, new Vector3(newPos.x+pos.x, rayHeight, newPos.z+pos.y), Quaternion.identity);//release the package
                        newPos=fpoint.position;
                        newPos.y=hit.point.y;//the height of the point that it hit
                        fpoint.position=newPos;
                        GameManager.numPackages++;//increment the number of packages to complete the level.
                        break;
                    }
                    yield return 0;
                }
            }
            flagsCollected=0;
        }
        // The count of "Package" objects in the scene replaces the running total built up in the
        // loop.
        GameManager.numPackages=GameObject.FindGameObjectsWithTag("Package").Length;//recalculate the number of packages that have been thrown out.
        yield return 0;
    }
}
