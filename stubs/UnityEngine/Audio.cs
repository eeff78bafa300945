// Stand-in for Unity's audio mixer (UnityEngine.Audio): plain, no sound. AudioMixer keeps the exposed
// parameters set on it (SetFloat) so they can be read back (GetFloat).
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> _values = new Dictionary<string, float>();

		public AudioMixer() { }   // stand-in: Unity's mixers are assets made in the editor

		public bool SetFloat(string name, float value)
		{
			_values[name] = value;
			return true;
		}

		// False (value 0) for a parameter never set.
		public bool GetFloat(string name, out float value) { return _values.TryGetValue(name, out value); }
	}
}
