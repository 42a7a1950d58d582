/*
 * Reports whether the user id saved in player preferences passes DHS.GetMac against the hardware
 * address that SetupHS reads.
 */
using System;
using UnityEngine;

[Serializable]
public class CheckHS : MonoBehaviour
{
	public static bool DoCheckHS()
	{
		string userId = PlayerPrefs.GetString("userid");
		string text = string.Empty;
		// An empty stored id fails at once, before any address lookup runs.
		if (userId != string.Empty)
		{
			// A nonzero GetMac result means the serial matched the address.
			if (DHS.GetMac(userId, SetupHS.SetUpTheHS(), text) != 0)
			{
				return true;
			}
			return false;
		}
		return false;
	}

	public virtual void Main()
	{
	}
}
