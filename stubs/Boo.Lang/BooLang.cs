// Replacement for Boo.Lang (the runtime library of the Boo language, used by scripts converted from
// Boo/UnityScript; not served by any registry): only the members the scripts call.
using System;
using System.Collections;
using System.Globalization;

namespace Boo.Lang
{
	// A function value: the scripts pass callbacks as ICallable and invoke them with Call.
	public interface ICallable
	{
		object Call(object[] args);
	}

	// Boo's hash literal type: a Hashtable (reading a missing key answers null).
	[Serializable]
	public class Hash : Hashtable
	{
		public Hash() { }
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// Boo's ==: null-aware, Unity objects through their own ==, numbers by value across numeric
		// types and numeric strings.
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (ReferenceEquals(lhs, rhs)) return true;
			if (lhs is UnityEngine.Object || rhs is UnityEngine.Object)
			{
				if (lhs != null && !(lhs is UnityEngine.Object)) return false;
				if (rhs != null && !(rhs is UnityEngine.Object)) return false;
				return (UnityEngine.Object)lhs == (UnityEngine.Object)rhs;
			}
			if (lhs == null || rhs == null) return false;
			if ((IsNumber(lhs) || IsNumber(rhs)) && ToNumber(lhs) is double l && ToNumber(rhs) is double r) return l == r;
			return lhs.Equals(rhs);
		}

		// Boo's truth: null, false, zero and the empty string are false; Unity objects by their implicit bool.
		public static bool ToBool(object value)
		{
			switch (value)
			{
				case null: return false;
				case bool b: return b;
				case string s: return s.Length > 0;
				case UnityEngine.Object o: return o;
				default: return !IsNumber(value) || Convert.ToDouble(value) != 0;
			}
		}

		// A number, or a string that reads as one (compared with a number), as a double; else null.
		static double? ToNumber(object o)
		{
			if (IsNumber(o)) return Convert.ToDouble(o);
			if (o is string s && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return d;
			return null;
		}

		static bool IsNumber(object o)
		{
			return o is int || o is float || o is double || o is long || o is short || o is byte
				|| o is sbyte || o is uint || o is ulong || o is ushort || o is decimal || o is char;
		}
	}
}
