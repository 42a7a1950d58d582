/*
 * Checks a dash-separated numeric serial against a hardware address string. GetMac first rejects
 * serials of fewer than 46 or more than 61 characters. It then reverses and parses each group and
 * subtracts the third argument's length to get one character per group. Next it swaps the two
 * six-character halves of the result, reverses them and compares the outcome with the address
 * after its dashes are removed. Rev and Rpad are string helpers, and every argument goes through
 * the dynamic runtime, so type mismatches surface only at call time.
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DHS : MonoBehaviour
{
	public static int GetMac(object ser, object ma, object email)
	{
		object serLength = RuntimeServices.GetProperty(ser, "Length");
		object emailLength = RuntimeServices.GetProperty(email, "Length");
		// Dashes are removed so the address can match the twelve decoded characters directly.
		object mac = UnityRuntimeServices.Invoke(ma, "Replace", new object[2] { "-", string.Empty }, typeof(MonoBehaviour));
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", serLength, (object)46)) || RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", serLength, (object)61)))
		{
			return 0;
		}
		string text = string.Empty;
		UnityScript.Lang.Array array = new UnityScript.Lang.Array();
		array = (UnityScript.Lang.Array)(System.Array)ser.ToString().Split(new char[1] { '-' });
		for (int i = 0; i < array.length; i = checked(i + 1))
		{
			// Each group is read backwards before parsing, so the group "501" parses as 105.
			int num = UnityBuiltins.parseInt(Rev(array[i]));
			text = (string)RuntimeServices.op_Addition(text, (object)Convert.ToChar(RuntimeServices.InvokeBinaryOperator("op_Subtraction", (object)num, emailLength)));
		}
		string text2 = string.Empty;
		// This needs at least twelve decoded characters; with fewer groups, Substring throws.
		text2 = (string)RuntimeServices.op_Addition(text.Substring(6, 6), text.Substring(0, 6));
		string text3 = Rev(text2);
		if (RuntimeServices.EqualityOperator(text3, mac))
		{
			return 1;
		}
		return 0;
	}

	public static string Rev(object txtt)
	{
		string text = string.Empty;
		// Walks from the last index down to zero, appending one character per step, so "abc"
		// becomes "cba"; for empty input the loop never runs.
		object lastIndex = RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.GetProperty(txtt, "Length"), (object)1);
		for (object index = lastIndex; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", index, (object)0)); index = RuntimeServices.InvokeBinaryOperator("op_Subtraction", index, (object)1))
		{
			text = (string)RuntimeServices.Coerce(RuntimeServices.InvokeBinaryOperator("op_Addition", text, RuntimeServices.Invoke(txtt, "Substring", new object[2] { index, 1 })), typeof(string));
		}
		return text;
	}

	public static string Rpad(object txtt, object numm)
	{
		object length = RuntimeServices.GetProperty(txtt, "Length");
		// Prepends zeros until the text reaches numm characters, so ("7", 3) gives "007"; text
		// already that long or longer comes back unchanged.
		object padCount = RuntimeServices.InvokeBinaryOperator("op_Subtraction", numm, length);
		string text = string.Empty;
		int i = 0;
		while (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", (object)i, padCount)))
		{
			text = (string)RuntimeServices.op_Addition(text, "0");
			i = checked(i + 1);
		}
		text = (string)RuntimeServices.Coerce(RuntimeServices.InvokeBinaryOperator("op_Addition", text, txtt), typeof(string));
		return text;
	}

	public virtual void Main()
	{
	}
}
