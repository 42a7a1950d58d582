/*
 * Implements a mine that explodes only once, on one of two paths. On the first, the player's root
 * touches it through a collision or a trigger, and the player takes less damage the farther its
 * root is. On the second, the mine itself is damaged, which counts a mine kill and adds score by
 * difficulty instead. Both paths spawn explosion 10 and destroy the mine, and they share one dead
 * flag.
 */
using System;
using UnityEngine;

[Serializable]
public class proximityMine : MonoBehaviour
{
	public int myDamageAmount;

	public Transform myT;

	public Collider myCollider;

	private bool amDead;

	public proximityMine()
	{
		myDamageAmount = 5;
		amDead = false;
	}

	public virtual void Start()
	{
		if (GameManager.opt_gameDifficulty > 1)
		{
			// Above difficulty 1, damage gains ten per level, so difficulty 3 gives 5 + 30 = 35.
			myDamageAmount = checked(myDamageAmount + 10 * GameManager.opt_gameDifficulty);
		}
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		Transform root = collision.transform.root;
		// The root's tag decides, so touching any part of the player's hierarchy sets the mine
		// off.
		if (root.tag == "player")
		{
			doBoom(root);
		}
	}

	public virtual void ApplyDamage(int amt)
	{
		if (!amDead)
		{
			// The flag is shared with doBoom, so a mine that is shot can no longer hurt the
			// player, and the reverse holds too.
			amDead = true;
			GameManager.killsMines = checked(GameManager.killsMines + 1);
			if (GameManager.opt_gameDifficulty == 1)
			{
				GameManager.playerScore = checked(GameManager.playerScore + 200);
			}
			else if (GameManager.opt_gameDifficulty == 2)
			{
				GameManager.playerScore = checked(GameManager.playerScore + 400);
			}
			else if (GameManager.opt_gameDifficulty == 3)
			{
				GameManager.playerScore = checked(GameManager.playerScore + 600);
			}
			GameLogic.instance.EM.SpawnExplosion(10, transform.position, 0f);
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		Transform root = other.transform.root;
		if (root.tag == "player")
		{
			doBoom(root);
		}
	}

	public virtual void doBoom(Transform col)
	{
		if (!amDead)
		{
			amDead = true;
			float dist = Vector3.Distance(myT.position, col.position);
			// Damage drops by one per unit of distance between the mine and the player's root, so
			// 35 at 5 units sends 30.
			myDamageAmount = checked((int)(myDamageAmount - dist));
			col.gameObject.SendMessage("ApplyDamage", myDamageAmount, SendMessageOptions.DontRequireReceiver);
			GameLogic.instance.EM.SpawnExplosion(10, transform.position, 0f);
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
