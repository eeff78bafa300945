// Stand-in for the Unity engine (UnityEngine): plain, no renderer. UnityEngine.Object, the base of every
// engine object: name, Instantiate (a clone of a GameObject tree), Destroy (done at the end of the frame),
// DontDestroyOnLoad, and Unity's null rule (a destroyed object == null and tests false).
using System;

namespace UnityEngine
{
	public class Object
	{
		internal string _name = string.Empty;
		internal bool _destroyed;          // really gone: == null from now on
		internal bool _pendingDestroy;     // Destroy was called; gone at the end of the frame

		public string name
		{
			get
			{
				if (this is Component c && c._gameObject is not null) return c._gameObject._name;
				return _name;
			}
			set
			{
				if (this is Component c && c._gameObject is not null) c._gameObject._name = value;
				else _name = value;
			}
		}

		internal static bool IsNull(Object o) { return o is null || o._destroyed; }

		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		// --- Instantiate: a GameObject is cloned with its children and components; the public fields
		// of scripts and the state of engine components are copied, and references into the cloned tree
		// point at the clone.
		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Engine.Instantiate(original, parent, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Instantiate(original, null, position, rotation); }

		// Destroys a GameObject (with its children) or a component at the end of the current frame
		// (Engine.Step); until then it still answers, afterwards it == null.
		public static void Destroy(Object obj) { Engine.Destroy(obj); }

		// Keeps the object's root GameObject (and its children) through SceneManager.LoadScene.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?._gameObject;
			if (IsNull(go)) return;
			go.transform.root.gameObject._keep = true;
		}
	}
}
