/*
 * Steers homing rockets through three stages. Awake sets damage from difficulty and tank selection
 * and adds the rocket to GameLogic's rocket list. Start launches the rocket forward and picks a
 * target, and OnCollisionEnter applies damage or explodes depending on what was hit.
 * obtainNewTarget picks the nearest visible collider in a cone ahead and skips mines. The collider
 * stays a trigger for its first second, so early contacts raise no collisions.
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class rocketAI : MonoBehaviour
{
	public Transform myMissExplode;

	public Transform myHitExplode;

	public int myDamageAmount;

	/// <summary>
	/// This changes only when obtainNewTarget finds a candidate; otherwise it keeps whatever value
	/// it had.
	/// </summary>
	public Transform myTarget;

	public LayerMask myLayerMask;

	public LayerMask lineCastMask;

	public Rigidbody myRB;

	public Transform myT;

	public float myRadius;

	public int reTargetCount;

	public float myLifeSpan;

	public ParticleEmitter myTrail;

	public int mySpeed;

	/// <summary>
	/// Reset to 4 whenever a new target is taken.
	/// </summary>
	public float rotTimer;

	public float rotAmount;

	/// <summary>
	/// These scratch values are overwritten for each candidate in obtainNewTarget.
	/// </summary>
	private float dist;

	private Quaternion rot;

	private Quaternion rot2;

	private float angle;

	private Vector3 targetDir;

	private Vector3 ht;

	private Vector3 myTP;

	private RaycastHit hitinfo;

	public rocketAI()
	{
		myDamageAmount = 5;
		// A mask of -1 includes every layer.
		myLayerMask = -1;
		lineCastMask = -1;
		myRadius = 100f;
		reTargetCount = 0;
		myLifeSpan = 10f;
		mySpeed = 500;
		rotTimer = 4f;
		rotAmount = 4f;
	}

	public virtual void Awake()
	{
		// The collider starts as a trigger, and Start makes it solid after one second.
		RuntimeServices.SetProperty(collider, "isTrigger", true);
		int gameDifficulty = GameManager.opt_gameDifficulty;
		if (gameDifficulty == 0)
		{
			// Difficulty lowers rocket damage: 120 at levels 0 and 1, then 100, then 80. Tank
			// selection then adds 5, 10 or 2, so difficulty 2 with tank 1 gives 105.
			myDamageAmount = 120;
		}
		else if (gameDifficulty == 1)
		{
			myDamageAmount = 120;
		}
		else if (gameDifficulty == 2)
		{
			myDamageAmount = 100;
		}
		else if (gameDifficulty == 3)
		{
			myDamageAmount = 80;
		}
		int tankSelection = GameManager.opt_tankSelection;
		if (tankSelection == 1)
		{
			myDamageAmount = checked(myDamageAmount + 5);
		}
		else if (tankSelection == 2)
		{
			myDamageAmount = checked(myDamageAmount + 10);
		}
		else if (tankSelection == 3)
		{
			myDamageAmount = checked(myDamageAmount + 2);
		}
		// The shared list lets GameLogic reach every rocket created.
		GameLogic.instance.rocketList.Add(this);
		reTargetCount = 0;
		rotAmount = 4f;
	}

	public virtual IEnumerator Start()
	{
		// Speed is scaled by the fixed step, as GameLogic does each step, so the launch speed does
		// not depend on the frame rate.
		myRB.velocity = transform.forward * Time.fixedDeltaTime * mySpeed;
		obtainNewTarget();
		yield return new WaitForSeconds(1f);
		RuntimeServices.SetProperty(collider, "isTrigger", false);
		yield break;
	}

	public virtual void obtainNewTarget()
	{
		// Any candidate within the default 100-unit radius is nearer than this starting value.
		float nearest = 9999f;
		Transform closest = null;
		Collider[] colliders = Physics.OverlapSphere(myRB.position, myRadius, myLayerMask.value);
		myTP = myT.position;
		for (int i = 0; i < colliders.Length; i = checked(i + 1))
		{
			if (!colliders[i].CompareTag("enemyMine"))
			{
				ht = colliders[i].transform.position;
				// Each candidate is aimed at 4 units above its origin, and that point is used for
				// the angle, line-of-sight and distance tests.
				ht.y += 4f;
				// targetDir points from the candidate back to the rocket, so comparing its
				// rotation with one facing -forward gives the angle between the rocket's heading
				// and the candidate.
				targetDir = myTP - ht;
				rot = Quaternion.LookRotation(targetDir);
				rot2 = Quaternion.LookRotation(-myT.forward);
				angle = Quaternion.Angle(rot, rot2);
				// Only candidates within 45 degrees of the heading qualify: one straight ahead
				// measures 0 degrees and one to the side measures 90.
				if (angle < 45f)
				{
					// Anything on lineCastMask between the rocket and the aim point hides the
					// candidate.
					if (Physics.Linecast(myTP, ht, out hitinfo, lineCastMask))
					{
						continue;
					}
					dist = Vector3.Distance(ht, myTP);
					if (dist < nearest)
					{
						nearest = dist;
						closest = colliders[i].transform;
					}
				}
			}
		}
		// With no candidate found, the current target and timer stay as they were.
		if (closest != null)
		{
			myTarget = closest;
			rotTimer = 4f;
		}
	}

	public virtual void killMe()
	{
		// Spawns explosion 11 at the rocket and destroys it, with no damage sent.
		GameLogic.instance.EM.SpawnExplosion(11, transform.position, 0f);
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		Transform hit = collision.transform;
		// These steps run on every collision, including one with an object whose tag matches no
		// branch below, in which case the rocket is left alive.
		myTrail.emit = false;
		myT.DetachChildren();
		if (hit.CompareTag("level"))
		{
			killMe();
		}
		else if (hit.CompareTag("player"))
		{
			GameLogic.instance.EM.SpawnExplosion(6, myT.position, 0f);
			// Player hits send damage but count no hit and add no score.
			collision.gameObject.SendMessage("ApplyDamage", myDamageAmount, SendMessageOptions.DontRequireReceiver);
			UnityEngine.Object.Destroy(gameObject);
		}
		else if (hit.CompareTag("enemy"))
		{
			GameLogic.instance.EM.SpawnExplosion(6, myT.position, 0f);
			collision.gameObject.SendMessage("ApplyDamage", myDamageAmount, SendMessageOptions.DontRequireReceiver);
			// Enemy, tank and mine hits each count one player hit and add score by difficulty:
			// 10/25/50, 50/100/150 and 100/200/300 respectively, with nothing at difficulty 0.
			GameManager.playerHits = checked(GameManager.playerHits + 1);
			if (GameManager.opt_gameDifficulty == 1)
			{
				GameManager.playerScore = checked(GameManager.playerScore + 10);
			}
			else if (GameManager.opt_gameDifficulty == 2)
			{
				GameManager.playerScore = checked(GameManager.playerScore + 25);
			}
			else if (GameManager.opt_gameDifficulty == 3)
			{
				GameManager.playerScore = checked(GameManager.playerScore + 50);
			}
			UnityEngine.Object.Destroy(gameObject);
		}
		else if (hit.CompareTag("enemyTank"))
		{
			GameLogic.instance.EM.SpawnExplosion(6, myT.position, 0f);
			// SendMessage reaches only the hit object itself, not its parents, and a missing
			// receiver is ignored.
			collision.gameObject.SendMessage("ApplyDamage", myDamageAmount, SendMessageOptions.DontRequireReceiver);
			GameManager.playerHits = checked(GameManager.playerHits + 1);
			if (GameManager.opt_gameDifficulty == 1)
			{
				GameManager.playerScore = checked(GameManager.playerScore + 50);
			}
			else if (GameManager.opt_gameDifficulty == 2)
			{
				GameManager.playerScore = checked(GameManager.playerScore + 100);
			}
			else if (GameManager.opt_gameDifficulty == 3)
			{
				GameManager.playerScore = checked(GameManager.playerScore + 150);
			}
			UnityEngine.Object.Destroy(gameObject);
		}
		else if (hit.CompareTag("enemyMine"))
		{
			GameLogic.instance.EM.SpawnExplosion(6, myT.position, 0f);
			collision.gameObject.SendMessage("ApplyDamage", myDamageAmount, SendMessageOptions.DontRequireReceiver);
			GameManager.playerHits = checked(GameManager.playerHits + 1);
			if (GameManager.opt_gameDifficulty == 1)
			{
				GameManager.playerScore = checked(GameManager.playerScore + 100);
			}
			else if (GameManager.opt_gameDifficulty == 2)
			{
				GameManager.playerScore = checked(GameManager.playerScore + 200);
			}
			else if (GameManager.opt_gameDifficulty == 3)
			{
				GameManager.playerScore = checked(GameManager.playerScore + 300);
			}
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void Main()
	{
	}
}
