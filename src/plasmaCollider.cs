/*
 * Damages any player-tagged object that this object's particles hit, sending 2 per difficulty
 * level plus 2 to its root, so difficulty 3 sends 8.
 */
using System;
using UnityEngine;

[Serializable]
public class plasmaCollider : MonoBehaviour
{
	public virtual void OnParticleCollision(GameObject other)
	{
		if (other.CompareTag("player"))
		{
			other.transform.root.SendMessage("ApplyDamage", checked(2 * GameManager.opt_gameDifficulty + 2));
		}
	}

	public virtual void Main()
	{
	}
}
