/*
 * Drives a shell that deals damage on its first collision and then destroys itself. Start uses the
 * object's name to decide whether the shell belongs to the player, then sets damage from the tank
 * selection or from difficulty. OnCollisionEnter plays a sound and sends ApplyDamage up from the
 * hit object. It then triggers an explosion, and for player shells it counts hits and adds score
 * by the hit tag and difficulty. Shells that hit nothing are destroyed after four seconds.
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class projectileAI : MonoBehaviour
{
	public ParticleEmitter myMissExplodeP;

	public int myDamageAmount;

	public Transform myT;

	public Collider myCollider;

	public bool plasmaExplode;

	private bool amPlayer;

	private bool amHit;

	public projectileAI()
	{
		myDamageAmount = 5;
		plasmaExplode = false;
		amPlayer = false;
		amHit = false;
	}

	public virtual void Awake()
	{
		amHit = false;
	}

	public virtual IEnumerator Start()
	{
		// Any object whose name contains "Player" is treated as a player shell.
		if (name.IndexOf("Player") > -1)
		{
			amPlayer = true;
			int tankSelection = GameManager.opt_tankSelection;
			if (tankSelection == 0)
			{
				myDamageAmount = 10;
			}
			else if (tankSelection == 1)
			{
				myDamageAmount = 15;
			}
			else if (tankSelection == 2)
			{
				myDamageAmount = 20;
			}
			else if (tankSelection == 3)
			{
				myDamageAmount = 25;
			}
			// Player damage is tripled, so tank 2 gives 20 * 3 = 60, and an unknown selection
			// keeps the default 5 and gives 15.
			myDamageAmount = checked(myDamageAmount * 3);
		}
		else
		{
			int gameDifficulty = GameManager.opt_gameDifficulty;
			if (gameDifficulty == 0)
			{
				myDamageAmount = 0;
			}
			else if (gameDifficulty == 1)
			{
				myDamageAmount = 10;
			}
			else if (gameDifficulty == 2)
			{
				myDamageAmount = 20;
			}
			else if (gameDifficulty == 3)
			{
				myDamageAmount = 30;
			}
			// Enemy shells stay triggers for 0.05 seconds before turning solid, so during that
			// time they raise no collisions.
			yield return new WaitForSeconds(0.05f);
			myCollider.isTrigger = false;
		}
		UnityEngine.Object.Destroy(gameObject, 4f);
		yield break;
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		if (!amHit)
		{
			// The flag is set first so further contacts before the deferred Destroy do nothing.
			amHit = true;
			if (audio != null && GameManager.instance.can_sfx())
			{
				audio.Play();
			}
			// The message is sent upwards so a handler on any parent of the hit collider receives
			// it, and a missing receiver is not an error.
			collision.gameObject.SendMessageUpwards("ApplyDamage", myDamageAmount, SendMessageOptions.DontRequireReceiver);
			string tag = collision.transform.tag;
			// The attached emitter is used when it is assigned; otherwise the shared explosion
			// manager spawns explosion 11 here.
			if (myMissExplodeP != null)
			{
				myMissExplodeP.emit = true;
			}
			else
			{
				GameLogic.instance.EM.SpawnExplosion(11, transform.position, 0f);
			}
			// Children are detached so attached effects are not destroyed along with the shell.
			myT.DetachChildren();
			// Only player shells count hits or score; obstacle hits count with no score, and
			// difficulty 0 adds no score in any branch.
			if (tag == "enemy" && amPlayer)
			{
				GameManager.playerHits = checked(GameManager.playerHits + 1);
				if (GameManager.opt_gameDifficulty == 1)
				{
					GameManager.playerScore = checked(GameManager.playerScore + 25);
				}
				else if (GameManager.opt_gameDifficulty == 2)
				{
					GameManager.playerScore = checked(GameManager.playerScore + 50);
				}
				else if (GameManager.opt_gameDifficulty == 3)
				{
					GameManager.playerScore = checked(GameManager.playerScore + 100);
				}
			}
			else if (tag == "enemyTank" && amPlayer)
			{
				GameManager.playerHits = checked(GameManager.playerHits + 1);
				if (GameManager.opt_gameDifficulty == 1)
				{
					GameManager.playerScore = checked(GameManager.playerScore + 75);
				}
				else if (GameManager.opt_gameDifficulty == 2)
				{
					GameManager.playerScore = checked(GameManager.playerScore + 150);
				}
				else if (GameManager.opt_gameDifficulty == 3)
				{
					GameManager.playerScore = checked(GameManager.playerScore + 250);
				}
			}
			else if (tag == "enemyMine" && amPlayer)
			{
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
			}
			else if (tag == "obstacle" && amPlayer)
			{
				GameManager.playerHits = checked(GameManager.playerHits + 1);
			}
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void Main()
	{
	}
}
