// Stand-in for the Unity engine (UnityEngine): plain, no renderer. GameObject: name, tag, active state,
// its components (AddComponent, GetComponent by type / generic / class name, base types find subclasses),
// SendMessage, and the searches GameObject.Find (name or path, active objects only) and
// FindGameObjectsWithTag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		DontRequireReceiver = 1,
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal readonly Transform _transform;
		internal bool _activeSelf = true;
		internal string _tag = "Untagged";
		internal bool _keep;      // DontDestroyOnLoad
		internal bool _isAsset;   // a registered prefab (or part of one): outside the scene

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			_name = name ?? string.Empty;
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			Engine.AddObject(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }

		public string tag
		{
			get { return _tag; }
			set { _tag = value ?? "Untagged"; }
		}

		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = _transform; t is not null; t = t._parent)
					if (!t._gameObject._activeSelf) return false;
				return true;
			}
		}

		// Activating runs Awake of components not yet awakened (deferred inside Engine.Build);
		// deactivating ends the coroutines of the object and its children.
		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			Engine.ActiveChanged(this, was);
		}

		// --- components
		public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType, true); }
		public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T), true); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in _components)
				if (type.IsInstanceOfType(c) && !c._destroyed) return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in _components)
				if (c is T t && !c._destroyed) return t;
			return default(T);
		}

		// By class name ("Image", "DungeonCharacter").
		public Component GetComponent(string type)
		{
			foreach (Component c in _components)
				if (c.GetType().Name == type && !c._destroyed) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var found = new List<T>();
			foreach (Component c in _components)
				if (c is T t && !c._destroyed) found.Add(t);
			return found.ToArray();
		}

		// Depth first from this object; only objects active in the hierarchy count (as in Unity).
		// GetComponentInChildren<Transform>() is this object's own transform when it is active.
		public T GetComponentInChildren<T>()
		{
			if (activeInHierarchy)
			{
				T own = GetComponent<T>();
				if (own != null) return own;
			}
			foreach (Transform child in _transform._children.ToArray())
			{
				T found = child._gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		// This object's and all below it, depth first; only objects active in the hierarchy count.
		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			foreach (GameObject go in Engine.Tree(this))
				if (go.activeInHierarchy) found.AddRange(go.GetComponents<T>());
			return found.ToArray();
		}

		// --- messages: calls the method (any visibility) on every script of the object; not sent to an
		// inactive object. The value goes to a method whose parameter takes it, else to one without parameters.
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, true); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false); }

		// --- searches
		// A name ("Main Camera") or a path ("SE/Click", "Canvas/Title/Text");
		// active objects only; the first in creation order.
		public static GameObject Find(string name) { return Engine.FindPath(name, true); }

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var found = new List<GameObject>();
			foreach (GameObject go in Engine.Objects)
				if (!go._destroyed && go._tag == tag && go.activeInHierarchy) found.Add(go);
			return found.ToArray();
		}
	}
}
