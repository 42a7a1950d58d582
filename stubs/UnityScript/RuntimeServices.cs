// Stands in for the UnityScript/Boo runtime (Boo.Lang.Runtime): the late-bound property reads and writes,
// method calls, operators and conversions that decompiled UnityScript code calls, done with reflection.
using System;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static object GetProperty(object target, string name)
		{
			Type t = target.GetType();
			PropertyInfo p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			if (p != null) return p.GetValue(target, null);
			FieldInfo f = t.GetField(name, BindingFlags.Public | BindingFlags.Instance);
			if (f != null) return f.GetValue(target);
			throw new MissingMemberException(t.FullName, name);
		}

		public static object SetProperty(object target, string name, object value)
		{
			Type t = target.GetType();
			PropertyInfo p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			if (p != null) { p.SetValue(target, Coerce(value, p.PropertyType), null); return value; }
			FieldInfo f = t.GetField(name, BindingFlags.Public | BindingFlags.Instance);
			if (f != null) { f.SetValue(target, Coerce(value, f.FieldType)); return value; }
			throw new MissingMemberException(t.FullName, name);
		}

		// Calls the public instance method that best fits the arguments: exact types first, then assignable,
		// then numeric conversions.
		public static object Invoke(object target, string name, object[] args)
		{
			Type t = target.GetType();
			MethodInfo best = null;
			int bestScore = -1;
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				if (m.Name != name) continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length != args.Length) continue;
				int score = 0;
				for (int i = 0; i < ps.Length && score >= 0; i++)
				{
					int s = Fit(args[i], ps[i].ParameterType);
					score = s < 0 ? -1 : score + s;
				}
				if (score > bestScore) { best = m; bestScore = score; }
			}
			if (best == null) throw new MissingMethodException(t.FullName, name);
			ParameterInfo[] bp = best.GetParameters();
			object[] converted = new object[args.Length];
			for (int i = 0; i < args.Length; i++) converted[i] = Coerce(args[i], bp[i].ParameterType);
			return best.Invoke(target, converted);
		}

		// 2 exact, 1 assignable, 0 numeric conversion, -1 no fit.
		static int Fit(object arg, Type type)
		{
			if (arg == null) return type.IsValueType ? -1 : 1;
			if (arg.GetType() == type) return 2;
			if (type.IsInstanceOfType(arg)) return 1;
			if (IsNumeric(arg) && IsNumericType(type)) return 0;
			return -1;
		}

		static bool IsNumericType(Type t)
		{
			TypeCode c = Type.GetTypeCode(t);
			return c >= TypeCode.SByte && c <= TypeCode.Double;
		}

		static bool IsNumeric(object o) { return o != null && IsNumericType(o.GetType()); }

		// Both operands numeric: double if either is double, else float if either is float,
		// else long if either is a 64-bit integer, else int.
		static TypeCode Promote(object a, object b)
		{
			TypeCode ca = Type.GetTypeCode(a.GetType()), cb = Type.GetTypeCode(b.GetType());
			if (ca == TypeCode.Double || cb == TypeCode.Double) return TypeCode.Double;
			if (ca == TypeCode.Single || cb == TypeCode.Single) return TypeCode.Single;
			if (ca >= TypeCode.Int64 || cb >= TypeCode.Int64) return TypeCode.Int64;
			return TypeCode.Int32;
		}

		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
		{
			if (operatorName == "op_Addition" && (lhs is string || rhs is string))
				return string.Concat(lhs, rhs);
			if (IsNumeric(lhs) && IsNumeric(rhs))
			{
				switch (Promote(lhs, rhs))
				{
					case TypeCode.Double:
						return Arith(operatorName, Convert.ToDouble(lhs), Convert.ToDouble(rhs));
					case TypeCode.Single:
						{
							object r = Arith(operatorName, Convert.ToSingle(lhs), Convert.ToSingle(rhs));
							return r is double ? (object)(float)(double)r : r;
						}
					case TypeCode.Int64:
						return Arith(operatorName, Convert.ToInt64(lhs), Convert.ToInt64(rhs));
					default:
						{
							object r = Arith(operatorName, Convert.ToInt64(lhs), Convert.ToInt64(rhs));
							return r is long ? (object)checked((int)(long)r) : r;
						}
				}
			}
			foreach (object side in new object[] { lhs, rhs })
			{
				if (side == null) continue;
				MethodInfo m = side.GetType().GetMethod(operatorName, BindingFlags.Public | BindingFlags.Static,
					null, new Type[] { lhs == null ? typeof(object) : lhs.GetType(), rhs == null ? typeof(object) : rhs.GetType() }, null);
				if (m != null) return m.Invoke(null, new object[] { lhs, rhs });
			}
			throw new InvalidOperationException(operatorName + " is not defined for the given operands");
		}

		static object Arith(string op, double a, double b)
		{
			switch (op)
			{
				case "op_Addition": return a + b;
				case "op_Subtraction": return a - b;
				case "op_Multiply": return a * b;
				case "op_Division": return a / b;
				case "op_Modulus": return a % b;
				case "op_LessThan": return a < b;
				case "op_GreaterThan": return a > b;
				case "op_LessThanOrEqual": return a <= b;
				case "op_GreaterThanOrEqual": return a >= b;
			}
			throw new InvalidOperationException(op + " is not a numeric operator");
		}

		static object Arith(string op, long a, long b)
		{
			switch (op)
			{
				case "op_Addition": return checked(a + b);
				case "op_Subtraction": return checked(a - b);
				case "op_Multiply": return checked(a * b);
				case "op_Division": return a / b;
				case "op_Modulus": return a % b;
			}
			return Arith(op, (double)a, (double)b);
		}

		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
		public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }
		public static string op_Addition(object lhs, string rhs) { return lhs + rhs; }

		// false for null, false, numeric zero and empty text; true otherwise.
		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool) return (bool)value;
			if (IsNumeric(value)) return Convert.ToDouble(value) != 0;
			if (value is string) return ((string)value).Length != 0;
			return true;
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null) return toType.IsValueType ? Activator.CreateInstance(toType) : null;
			if (toType.IsInstanceOfType(value)) return value;
			if (IsNumeric(value) && IsNumericType(toType)) return Convert.ChangeType(value, toType);
			foreach (Type t in new Type[] { value.GetType(), toType })
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
					if ((m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == toType
						&& m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
						return m.Invoke(null, new object[] { value });
			throw new InvalidCastException("Cannot convert " + value.GetType().FullName + " to " + toType.FullName);
		}

		// Numbers compare by value, everything else with Equals.
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == null || rhs == null) return lhs == rhs;
			if (IsNumeric(lhs) && IsNumeric(rhs))
			{
				if (Promote(lhs, rhs) == TypeCode.Int32 || Promote(lhs, rhs) == TypeCode.Int64)
					return Convert.ToInt64(lhs) == Convert.ToInt64(rhs);
				return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			}
			return lhs.Equals(rhs);
		}
	}
}

namespace Boo.Lang.Runtime.DynamicDispatching
{
	// The late-bound call target type of the Boo runtime; the scripts only import this namespace.
	public delegate object Dispatcher(object target, object[] args);
}
