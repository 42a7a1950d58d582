/*
 * Returns this machine's hardware address as text and chooses its source by platform. On macOS it
 * parses ifconfig output for the en0 interface, and on a Windows player it asks Macutils. On any
 * other platform it returns null. CheckHS hands the result to DHS.GetMac.
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using Boo.Lang.Runtime.DynamicDispatching;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SetupHS : MonoBehaviour
{
	public static object SetUpTheHS()
	{
		object output = null;
		UnityScript.Lang.Array lines = new UnityScript.Lang.Array();
		object mac = null;
		object trimmed = null;
		object dashed = null;
		int etherLine = 99;
		object result;
		if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
		{
			output = HSQuery.shell("ifconfig", "en0 ether");
			lines = (UnityScript.Lang.Array)(System.Array)output.ToString().Split(new char[1] { '\n' });
			for (int i = 0; i < lines.length; i = checked(i + 1))
			{
				// If several lines contain "ether", the last one wins.
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", RuntimeServices.Invoke(lines[i], "IndexOf", new object[1] { "ether" }), (object)(-1))))
				{
					etherLine = i;
				}
			}
			trimmed = UnityRuntimeServices.Invoke(lines[etherLine], "Trim", new object[0], typeof(MonoBehaviour));
			dashed = UnityRuntimeServices.Invoke(trimmed, "Replace", new object[2] { ":", "-" }, typeof(MonoBehaviour));
			// Dropping the first six characters removes the "ether " prefix, so "ether
			// aa:bb:cc:dd:ee:ff" becomes "aa-bb-cc-dd-ee-ff".
			mac = UnityRuntimeServices.Invoke(dashed, "Substring", new object[1] { 6 }, typeof(MonoBehaviour));
			result = mac;
		}
		else if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			mac = Macutils.GetMac();
			result = mac;
		}
		else
		{
			result = mac;
		}
		return result;
	}

	public virtual void Main()
	{
	}
}
