// Replacement for Boo.Lang (the runtime library of the Boo language, used by scripts converted from
// Boo/UnityScript; not served by any registry): only the members the scripts call.
using System;
using System.Collections;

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

		static bool IsNumber(object o)
		{
			return o is int || o is float || o is double || o is long || o is short || o is byte
				|| o is sbyte || o is uint || o is ulong || o is ushort || o is decimal || o is char;
		}
	}
}
