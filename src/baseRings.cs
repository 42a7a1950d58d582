/*
 * Animates a ring that rises from its start height while flattening, then snaps back to its start
 * height and full height scale, looping forever.
 */
using System;
using UnityEngine;

[Serializable]
public class baseRings : MonoBehaviour
{
	private float pos;

	private Transform myT;

	public baseRings()
	{
		pos = 0f;
	}

	public virtual void Start()
	{
		myT = transform;
		// The start height is captured once, and each cycle ends 7 units above it.
		pos = myT.position.y;
		Vector3 localScale = myT.localScale;
		localScale.y = 6.4122f;
		myT.localScale = localScale;
	}

	public virtual void Update()
	{
		if (myT.position.y < pos + 7f)
		{
			Vector3 position = myT.position;
			// The ring rises 2 units per second, so a cycle lasts about 3.5 seconds; the height
			// scale shrinks at the same rate and is clamped at zero after about 3.2 seconds.
			position.y = myT.position.y + Time.deltaTime * 2;
			myT.position = position;
			if (myT.localScale.y > 0f)
			{
				Vector3 localScale = myT.localScale;
				localScale.y = myT.localScale.y - Time.deltaTime * 2;
				myT.localScale = localScale;
			}
			else
			{
				Vector3 localScale2 = myT.localScale;
				localScale2.y = 0f;
				myT.localScale = localScale2;
			}
		}
		else
		{
			Vector3 position2 = myT.position;
			position2.y = pos;
			myT.position = position2;
			Vector3 localScale3 = myT.localScale;
			localScale3.y = 6.4122f;
			myT.localScale = localScale3;
		}
	}

	public virtual void Main()
	{
	}
}
