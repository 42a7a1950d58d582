/*
 * Makes a barrel that explodes once when damaged. It hurts the player's main tank by an amount
 * that falls with distance and counts a barrel kill. It also adds score by difficulty, spawns an
 * explosion and destroys itself.
 */
using System;
using UnityEngine;

[Serializable]
public class barrelExplode : MonoBehaviour
{
	public int myDamageAmount;

	public Transform myT;

	public Collider myCollider;

	private bool amDead;

	public barrelExplode()
	{
		myDamageAmount = 5;
		amDead = false;
	}

	public virtual void Start()
	{
		// Difficulty sets the base blast damage: 0 gives none, then 50, 60 and 70; any other value
		// keeps the default of 5.
		if (GameManager.opt_gameDifficulty == 0)
		{
			myDamageAmount = 0;
		}
		else if (GameManager.opt_gameDifficulty == 1)
		{
			myDamageAmount = 50;
		}
		else if (GameManager.opt_gameDifficulty == 2)
		{
			myDamageAmount = 60;
		}
		else if (GameManager.opt_gameDifficulty == 3)
		{
			myDamageAmount = 70;
		}
	}

	public virtual void ApplyDamage(int amt)
	{
		if (!amDead)
		{
			// The flag is set first so repeat damage before the deferred Destroy cannot count,
			// hurt or score again.
			amDead = true;
			GameManager.killsBarrels = checked(GameManager.killsBarrels + 1);
			float dist = Vector3.Distance(myT.position, GameLogic.instance.myMainTank.position);
			// Damage drops one point for every two units of distance, so base 60 at 20 units gives
			// 60 - 10 = 50; beyond 120 units it reaches zero or less and nothing is sent.
			myDamageAmount = checked((int)(myDamageAmount - dist / 2f));
			if (myDamageAmount > 0)
			{
				GameLogic.instance.myMainTankLogic.ApplyDamage(myDamageAmount);
			}
			// Difficulty 0 adds no score.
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
			GameLogic.instance.EM.SpawnExplosion(12, myT.position, 2f);
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void ignoreMe(Collider col)
	{
		// Turns the trigger into a solid collider that ignores the given collider.
		myCollider.isTrigger = false;
		Physics.IgnoreCollision(col, myCollider);
	}

	public virtual void Main()
	{
	}
}
