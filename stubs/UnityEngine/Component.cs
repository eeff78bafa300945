// Stand-in for the Unity engine (UnityEngine): plain, no renderer. Component, Behaviour (enabled) and
// MonoBehaviour (the scripts' base: StartCoroutine / StopCoroutine), with the coroutine types
// (Coroutine, WaitForSeconds). The engine finds Awake, Start, Update,
// OnDestroy and OnCollisionEnter2D by name, whatever their visibility (Engine.cs runs them).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject _gameObject;
		internal bool _awoken;    // Awake has run (scripts); set for engine components too
		internal bool _started;   // Start has run

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject?._transform; } }

		public string tag
		{
			get { return _gameObject.tag; }
			set { _gameObject.tag = value; }
		}

		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return _gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }

		// Hooks for the engine's own components.
		internal virtual void OnCloned() { }        // after Instantiate copied the fields
		internal virtual void OnDeactivated() { }   // the object left the active hierarchy
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		// A disabled script gets no Start / Update (Awake still runs; coroutines go on).
		public bool enabled
		{
			get { return _enabled; }
			// Setting this calls no OnEnable or OnDisable in this stub, unlike Unity, which does.
			set { _enabled = value; }
		}

		public bool isActiveAndEnabled { get { return _enabled && _gameObject is not null && _gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		// Runs the routine at once up to its first yield, then each frame after Update: `yield return null`
		// waits a frame, WaitForSeconds waits that long in frame time, an IEnumerator runs nested, a Coroutine
		// is waited for. It ends when the object is deactivated or destroyed. Refused (null) on an inactive object.
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutine(routine); }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float _seconds;

		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour _owner;
		internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal double _resumeAt = double.NegativeInfinity;   // WaitForSeconds: the frame time to go on at
		internal Coroutine _waitFor;                           // a coroutine to wait for
		internal int _steppedFrame;                            // the frame it last ran in
		internal bool _done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			_owner = owner;
			_stack.Push(routine);
		}
	}
}
