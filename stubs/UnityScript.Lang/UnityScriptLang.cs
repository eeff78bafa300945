// Replacement for UnityScript.Lang (the runtime library of Unity's JavaScript-like UnityScript, used by
// scripts converted from it; not served by any registry): only the members the scripts call.
using System;

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		// UnityScript's parseInt of a number drops the fraction.
		public static int parseInt(float value) { return (int)value; }

		public static float parseFloat(int value) { return value; }
	}

	// Compiled form of UnityScript's `.length` on arrays and strings.
	public static class Extensions
	{
		public static int get_length(Array a) { return a.Length; }

		public static int get_length(string s) { return s.Length; }
	}
}
