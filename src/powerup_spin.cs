/*
 * Spins the object about its own up axis at 80 degrees per second, independent of frame rate.
 */
using System;
using UnityEngine;

[Serializable]
public class powerup_spin : MonoBehaviour
{
	public virtual void Update()
	{
		transform.Rotate(Vector3.up * Time.deltaTime * 80f, Space.Self);
	}

	public virtual void Main()
	{
	}
}
