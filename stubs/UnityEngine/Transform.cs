// Stand-in for the Unity engine (UnityEngine): plain, no renderer. Transform: the hierarchy (parent,
// children, Find by relative path, foreach over the children) and the placement. Plain model: position =
// parent's position + localPosition (no rotation or scale carried down); Euler angles kept in 0..360;
// rotation composes with the parent's.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		internal Vector3 _localPosition;
		internal Vector3 _localEulerAngles;
		internal Vector3 _localScale = new Vector3(1f, 1f, 1f);

		internal Transform() { }

		// --- hierarchy
		// Setting parent keeps the world position (and rotation), as Unity's `parent =` does.
		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, _parent)) return;
			for (Transform t = parent; t is not null; t = t._parent)
				if (ReferenceEquals(t, this)) { Console.Error.WriteLine("SetParent: " + name + " can't be its own ancestor."); return; }
			bool wasActive = _gameObject.activeInHierarchy;
			Vector3 worldPosition = position, worldEuler = eulerAngles;
			_parent?._children.Remove(this);
			_parent = parent;
			parent?._children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				eulerAngles = worldEuler;
			}
			Engine.ActiveChanged(_gameObject, wasActive);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t._parent is not null) t = t._parent;
				return t;
			}
		}

		public int childCount { get { return _children.Count; } }

		// A relative path of child names ("Buttons/Cursor"); inactive children count; null when missing.
		public Transform Find(string n)
		{
			if (n is null) return null;
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t._children)
					if (child._gameObject._name == part) { next = child; break; }
				t = next;
				if (t is null) return null;
			}
			return t;
		}

		// foreach walks the direct children (by index, like Unity).
		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < _children.Count; i++) yield return _children[i];
		}

		// --- placement
		public Vector3 localPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public Vector3 position
		{
			get { return _parent is null ? _localPosition : _parent.position + _localPosition; }
			set { _localPosition = _parent is null ? value : value - _parent.position; }
		}

		public Vector3 localScale
		{
			get { return _localScale; }
			set { _localScale = value; }
		}

		internal Vector3 lossyScale
		{
			get
			{
				Vector3 s = _localScale;
				for (Transform t = _parent; t is not null; t = t._parent)
					s = new Vector3(s.x * t._localScale.x, s.y * t._localScale.y, s.z * t._localScale.z);
				return s;
			}
		}

		// The placement as a matrix (Mesh.cs), in the plain model: world position, rotation and scale.
		public Matrix4x4 localToWorldMatrix { get { return new Matrix4x4(position, rotation, lossyScale); } }

		public Vector3 localEulerAngles
		{
			get { return _localEulerAngles; }
			set { _localEulerAngles = NormalizeEuler(value); }
		}

		public Vector3 eulerAngles
		{
			get
			{
				if (_parent is null) return _localEulerAngles;
				Vector3 parentEuler = _parent.eulerAngles;
				if (parentEuler == Vector3.zero) return _localEulerAngles;
				return (Quaternion.Euler(parentEuler) * Quaternion.Euler(_localEulerAngles)).eulerAngles;
			}
			set
			{
				Vector3 parentEuler = _parent is null ? Vector3.zero : _parent.eulerAngles;
				if (parentEuler == Vector3.zero) _localEulerAngles = NormalizeEuler(value);
				else _localEulerAngles = (Quaternion.Inverse(Quaternion.Euler(parentEuler)) * Quaternion.Euler(value)).eulerAngles;
			}
		}

		public Quaternion rotation
		{
			get { return Quaternion.Euler(eulerAngles); }
			set { eulerAngles = value.eulerAngles; }
		}

		static Vector3 NormalizeEuler(Vector3 v)
		{
			return new Vector3(Quaternion.NormalizeAngle(v.x), Quaternion.NormalizeAngle(v.y), Quaternion.NormalizeAngle(v.z));
		}
	}
}
