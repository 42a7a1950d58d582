/*
 * Declares a component whose only member is an empty Main method.
 */
using System;
using UnityEngine;

[Serializable]
public class SendHS : MonoBehaviour
{
	public virtual void Main()
	{
	}
}
