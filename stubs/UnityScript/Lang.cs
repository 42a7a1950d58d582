// Stands in for the UnityScript runtime (UnityScript.Lang): its dynamic Array, the parseInt builtin and the
// late-bound method call used by decompiled UnityScript code.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		readonly List<object> items = new List<object>();

		public int length { get { return items.Count; } }

		public object this[int index]
		{
			get { return items[index]; }
			set { items[index] = value; }
		}

		public static explicit operator Array(System.Array source)
		{
			Array a = new Array();
			foreach (object o in source) a.items.Add(o);
			return a;
		}
	}

	public static class UnityBuiltins
	{
		// As JavaScript's parseInt: leading whitespace, an optional sign, then digits; no digits gives 0.
		public static int parseInt(string value)
		{
			int i = 0;
			while (i < value.Length && char.IsWhiteSpace(value[i])) i++;
			int start = i;
			if (i < value.Length && (value[i] == '-' || value[i] == '+')) i++;
			int digits = i;
			while (i < value.Length && value[i] >= '0' && value[i] <= '9') i++;
			if (i == digits) return 0;
			return int.Parse(value.Substring(start, i - start));
		}
	}

	public static class UnityRuntimeServices
	{
		public static object Invoke(object target, string name, object[] args, System.Type scriptBaseType)
		{
			return Boo.Lang.Runtime.RuntimeServices.Invoke(target, name, args);
		}
	}
}
