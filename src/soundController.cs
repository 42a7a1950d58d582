/*
 * Plays the attached audio source once on start, but only when GameManager allows sound effects
 * and a source exists.
 */
using System;
using UnityEngine;

[Serializable]
public class soundController : MonoBehaviour
{
	public virtual void Start()
	{
		if (GameManager.instance.can_sfx())
		{
			if (audio != null)
			{
				audio.Play();
			}
		}
	}

	public virtual void Main()
	{
	}
}
