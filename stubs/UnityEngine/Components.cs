// Stand-in for the Unity engine (UnityEngine): plain, no renderer. The engine components the scripts use,
// as plain state a host can read: Renderer / MeshRenderer / SpriteRenderer and Material (colour, texture
// offset and scale), AudioSource (isPlaying; no sound), Light, ParticleSystem, Animator (the triggers set),
// Camera (main, orthographicSize, a plain orthographic ScreenToWorldPoint), and the 2D physics parts
// (BoxCollider2D, Rigidbody2D, Collision2D; Engine.Step does the overlap test).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Material() { }   // stand-in: Unity makes materials from a Shader

		public Material(Material source)
		{
			// Copies only the name, colour and main texture offset and scale, where Unity copies
			// the shader and every property.
			name = source.name;
			color = source.color;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}

		public Color color { get; set; } = Color.white;                       // "_Color"
		public Vector2 mainTextureOffset { get; set; } = new Vector2(0f, 0f);  // "_MainTex"
		public Vector2 mainTextureScale { get; set; } = new Vector2(1f, 1f);   // "_MainTex"

		// Only the main colour and main texture are kept; other properties are ignored, as a shader without
		// them does.
		public void SetColor(string name, Color value) { if (name == "_Color") color = value; }
		public void SetTextureOffset(string name, Vector2 value) { if (name == "_MainTex") mainTextureOffset = value; }
		public void SetTextureScale(string name, Vector2 value) { if (name == "_MainTex") mainTextureScale = value; }
	}

	public class Renderer : Component
	{
		bool _enabled = true;
		Material _material;
		bool _instanced;   // _material is this renderer's own copy

		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		// The material as assigned (shared with other renderers); after `material` was read, this
		// renderer's own copy.
		public Material sharedMaterial
		{
			get { return _material; }
			set { _material = value; _instanced = false; }
		}

		// As in Unity, reading it gives this renderer its own copy of the shared material ("name (Instance)").
		public Material material
		{
			get
			{
				if (!_instanced)
				{
					Material own = _material is null ? new Material() : new Material(_material);
					own.name = (_material is null ? "Default-Material" : _material.name) + " (Instance)";
					_material = own;
					_instanced = true;
				}
				return _material;
			}
			set { _material = value; _instanced = true; }
		}

		internal override void OnCloned() { _instanced = false; }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class AudioSource : Behaviour
	{
		bool _playing;

		// Play on a disabled source or an inactive object does nothing; deactivating stops it.
		public void Play() { if (isActiveAndEnabled) _playing = true; }
		public void Stop() { _playing = false; }

		// No clip runs out here: a source plays until stopped.
		public bool isPlaying { get { return _playing && isActiveAndEnabled; } }

		internal override void OnCloned() { _playing = false; }
		internal override void OnDeactivated() { _playing = false; }
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}

	public class ParticleSystem : Component
	{
		bool _playing = true;   // play on awake

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren)) ps._playing = true;
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren)) ps._playing = false;
		}

		public bool isPlaying { get { return _playing && _gameObject.activeInHierarchy; } }

		List<ParticleSystem> Systems(bool withChildren)
		{
			var list = new List<ParticleSystem> { this };
			if (withChildren)
				foreach (GameObject go in Engine.Tree(_gameObject))
					foreach (ParticleSystem ps in go.GetComponents<ParticleSystem>())
						if (!list.Contains(ps)) list.Add(ps);
			return list;
		}
	}

	public class Animator : Behaviour
	{
		readonly List<string> _triggers = new List<string>();

		public void SetTrigger(string name) { _triggers.Add(name); }

		// Stand-in: the triggers set so far, in order (no animation runs).
		public IReadOnlyList<string> triggers { get { return _triggers; } }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;

		// The first enabled camera tagged "MainCamera" on an active object.
		public static Camera main { get { return Engine.MainCamera(); } }

		// Plain orthographic mapping: the screen centre is the camera's position; Screen.height pixels span
		// 2 * orthographicSize units; z is added to the camera's z. The camera's rotation is ignored.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			float unit = 2f * orthographicSize / Screen.height;
			return new Vector3(
				p.x + (position.x - Screen.width / 2f) * unit,
				p.y + (position.y - Screen.height / 2f) * unit,
				p.z + position.z);
		}
	}

	public class BoxCollider2D : Behaviour
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);
	}

	// No gravity or forces: it only makes its object's colliders report collisions.
	public class Rigidbody2D : Component
	{
		public bool isKinematic { get; set; }
	}

	public class Collision2D
	{
		internal Collision2D(GameObject gameObject)
		{
			this.gameObject = gameObject;
		}

		public GameObject gameObject { get; }        // the other object
	}
}
