// Stand-in for the Unity engine (UnityEngine): plain, no renderer. Engine is what Unity's player loop does
// here, driven by the host (example/) and the tests: the frame step, the lifecycle (Awake / Start / Update /
// OnDestroy, found by name through reflection, in creation order), coroutines, the plain 2D
// collisions, Destroy at the end of the frame, scene loading through registered builders, the registered
// assets, and the searches. Not Unity API: the public members below are the host's surface (frame step,
// reset, scene builders, assets, searches).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// live scene objects and components (not Transforms), in creation order
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();
		static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
		static string pendingScene;
		static int buildDepth;
		static bool listsDirty;

		internal static double time;
		/// <summary>
		/// Fixed at 1/60 s per Step; Unity's Time.deltaTime is the measured time of the last frame.
		/// </summary>
		internal static float deltaTime = 1f / 60f;
		internal static int frame;

		internal static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }
		internal static bool Building { get { return buildDepth > 0; } }

		// ================================================================ host surface

		// Destroys every scene object at once (no OnDestroy), clears coroutines, pending destroys and a pending
		// scene load, sets time back to 0 and clears the input. Registered scene builders and assets stay.
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go._destroyed = true;
				foreach (Component c in go._components) c._destroyed = true;
			}
			objects.Clear();
			components.Clear();
			foreach (Coroutine co in coroutines) co._done = true;
			coroutines.Clear();
			destroyQueue.Clear();
			touching.Clear();
			pendingScene = null;
			buildDepth = 0;
			listsDirty = false;
			time = 0;
			frame = 0;
			Input.Clear();
			Random.Reseed();
		}

		// One frame of 1/60 s: advance Time; Start of components not yet started; Update of active, enabled
		// components (creation order); coroutines; 2D collisions; end of frame: destroy what
		// Destroy marked, then run a pending SceneManager.LoadScene.
		public static void Step()
		{
			// No FixedUpdate or LateUpdate pass runs in this step, unlike Unity's player loop.
			time += deltaTime;
			frame++;

			for (int i = 0; i < components.Count; i++)   // grows: a Start may add components, started too
			{
				if (components[i] is MonoBehaviour mb && mb._awoken && !mb._started && Runs(mb))
				{
					mb._started = true;
					Call(mb, "Start");
				}
			}
			RunAll("Update");
			StepCoroutines();
			StepCollisions();
			EndOfFrame();
		}

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		// Runs build with Awake deferred; afterwards Awake (creation order) of every component not yet
		// awakened that is still in the scene and active. Scene builders run through it.
		public static void Build(Action build)
		{
			buildDepth++;
			try { build(); }
			finally { buildDepth--; }
			if (buildDepth == 0) AwakePending();
		}

		// Resources.Load(path) answers the first asset registered at path; LoadAll<T>(path) all of them of
		// that type (and those under path/ as a folder), in registration order. A GameObject registered here
		// is a prefab: it and its children leave the scene (never found, updated, awakened, or destroyed by
		// Reset / LoadScene).
		public static void RegisterAsset(string path, Object asset)
		{
			if (asset is null) throw new ArgumentNullException(nameof(asset));
			path = NormalizePath(path);
			GameObject go = asset as GameObject ?? (asset as Component)?._gameObject;
			if (go is not null && !go._isAsset) MakeAsset(go);
			foreach (var entry in assets)
				if (entry.Key == path && ReferenceEquals(entry.Value, asset)) return;
			assets.Add(new KeyValuePair<string, Object>(path, asset));
		}

		// Live scene objects, inactive ones too, in creation order.
		public static IEnumerable<GameObject> AllObjects
		{
			get { return objects.Where(go => !go._destroyed).ToArray(); }
		}

		// Like GameObject.Find (a name or a path "A/B/C"), but sees inactive objects too.
		public static GameObject FindAny(string path) { return FindPath(path, false); }

		// ================================================================ objects and components

		internal static void AddObject(GameObject go) { objects.Add(go); }

		internal static Component AddComponent(GameObject go, Type type, bool awake)
		{
			if (type is null) throw new ArgumentNullException(nameof(type));
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
				throw new ArgumentException("AddComponent: " + type.FullName + " is not a component that can be added.");
			if (Object.IsNull(go)) throw new NullReferenceException("AddComponent on a destroyed GameObject.");
			var c = (Component)Activator.CreateInstance(type, true);
			c._gameObject = go;
			go._components.Add(c);
			if (!(c is MonoBehaviour)) c._awoken = c._started = true;
			if (!go._isAsset) components.Add(c);
			if (awake && c is MonoBehaviour mb && !go._isAsset && !Building && go.activeInHierarchy) Awake(mb);
			return c;
		}

		static void MakeAsset(GameObject go)
		{
			if (go._transform._parent is not null)
			{
				go._transform._parent._children.Remove(go._transform);
				go._transform._parent = null;
			}
			var tree = Tree(go);
			foreach (GameObject g in tree) g._isAsset = true;
			objects.RemoveAll(g => g._isAsset);
			components.RemoveAll(c => c._gameObject._isAsset);
			foreach (Coroutine co in coroutines.ToArray())
				if (co._owner._gameObject._isAsset) Finish(co);
		}

		// The object and all below it, parents first.
		internal static List<GameObject> Tree(GameObject root)
		{
			var list = new List<GameObject>();
			void Walk(GameObject g)
			{
				list.Add(g);
				foreach (Transform child in g._transform._children) Walk(child._gameObject);
			}
			Walk(root);
			return list;
		}

		// After an object's activeInHierarchy may have changed (SetActive, SetParent).
		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (go._isAsset || go._destroyed) return;
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			if (now)
			{
				if (!Building) AwakeTree(go);
				return;
			}
			foreach (GameObject g in Tree(go))
				foreach (Component c in g._components.ToArray()) c.OnDeactivated();
			foreach (Coroutine co in coroutines.ToArray())
				if (!co._owner._gameObject.activeInHierarchy) Finish(co);
		}

		static void AwakeTree(GameObject root)
		{
			var pending = new List<MonoBehaviour>();
			foreach (GameObject g in Tree(root))
				foreach (Component c in g._components)
					if (c is MonoBehaviour mb && !mb._awoken) pending.Add(mb);
			foreach (MonoBehaviour mb in pending)
				if (!mb._awoken && !mb._destroyed && mb._gameObject.activeInHierarchy) Awake(mb);
		}

		static void AwakePending()
		{
			for (int i = 0; i < components.Count; i++)
				if (components[i] is MonoBehaviour mb && !mb._awoken && !mb._destroyed && mb._gameObject.activeInHierarchy) Awake(mb);
		}

		static void Awake(MonoBehaviour mb)
		{
			mb._awoken = true;
			Call(mb, "Awake");
		}

		// Running this frame: alive, not marked for Destroy, enabled, active.
		static bool Runs(MonoBehaviour mb)
		{
			if (mb._destroyed || mb._pendingDestroy || !mb.enabled) return false;
			for (Transform t = mb._gameObject._transform; t is not null; t = t._parent)
				if (!t._gameObject._activeSelf || t._gameObject._pendingDestroy) return false;
			return true;
		}

		static bool Alive(Component c)
		{
			if (c._destroyed || c._pendingDestroy) return false;
			for (Transform t = c._gameObject._transform; t is not null; t = t._parent)
				if (t._gameObject._pendingDestroy) return false;
			return true;
		}

		static void RunAll(string method)
		{
			int count = components.Count;   // components added during this pass wait for the next frame
			for (int i = 0; i < count && i < components.Count; i++)
				if (components[i] is MonoBehaviour mb && mb._started && Runs(mb)) Call(mb, method);
		}

		// ================================================================ reflection calls

		static readonly Dictionary<(Type, string), MethodInfo> lifecycle = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<(Type, string), MethodInfo[]> messages = new Dictionary<(Type, string), MethodInfo[]>();
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// A parameterless method of that name, on the class or a base class, any visibility.
		static MethodInfo Lifecycle(Type type, string name)
		{
			if (lifecycle.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t is not null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(Declared).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0);
				if (found is not null) break;
			}
			lifecycle[(type, name)] = found;
			return found;
		}

		static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = Lifecycle(mb.GetType(), name);
			if (m is not null) Invoke(mb, m, null);
		}

		// As in Unity, an exception in a script's callback is logged and the frame goes on.
		static void Invoke(object target, MethodInfo method, object[] args)
		{
			try { method.Invoke(target, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
		}

		internal static void LogException(Exception e)
		{
			Console.Error.WriteLine(e.GetType().Name + ": " + e.Message);
			Console.Error.WriteLine(e.StackTrace);
		}

		static MethodInfo[] MessageMethods(Type type, string name)
		{
			if (messages.TryGetValue((type, name), out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t is not null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Declared))
					if (m.Name == name && m.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			found = list.ToArray();
			messages[(type, name)] = found;
			return found;
		}

		internal static void SendMessage(GameObject go, string methodName, object value, bool hasValue)
		{
			if (Object.IsNull(go) || !go.activeInHierarchy) return;
			foreach (Component c in go._components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb._destroyed) continue;
				MethodInfo[] candidates = MessageMethods(mb.GetType(), methodName);
				MethodInfo chosen = null;
				object[] args = null;
				if (hasValue)
					foreach (MethodInfo m in candidates)
						if (m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
						{ chosen = m; args = new[] { value }; break; }
				if (chosen is null)
					chosen = candidates.FirstOrDefault(m => m.GetParameters().Length == 0);
				if (chosen is null) continue;
				Invoke(mb, chosen, chosen.GetParameters().Length == 0 ? null : args);
			}
		}

		// ================================================================ coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine is null) throw new ArgumentNullException(nameof(routine));
			if (Object.IsNull(owner) || owner._gameObject._isAsset || !owner._gameObject.activeInHierarchy)
			{
				Console.Error.WriteLine("Coroutine couldn't be started because the the game object '" + owner?.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(owner, routine);
			coroutines.Add(co);
			co._steppedFrame = frame;
			Advance(co);
			return co;
		}

		internal static void StopCoroutine(Coroutine co)
		{
			if (co is not null) Finish(co);
		}

		static void Finish(Coroutine co)
		{
			co._done = true;
			coroutines.Remove(co);
		}

		// Runs the routine to its next yield and notes what it waits for.
		static void Advance(Coroutine co)
		{
			while (!co._done)
			{
				IEnumerator top = co._stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { LogException(e); Finish(co); return; }
				if (co._done) return;                     // stopped from inside
				if (!moved)
				{
					co._stack.Pop();
					if (co._stack.Count == 0) { Finish(co); return; }
					continue;                             // a nested routine ended: its caller goes on
				}
				object y = top.Current;
				co._waitFor = null;
				co._resumeAt = double.NegativeInfinity;
				if (y is WaitForSeconds wait) { co._resumeAt = time + wait._seconds; return; }
				if (y is Coroutine other) { if (!ReferenceEquals(other, co)) co._waitFor = other; return; }
				if (y is IEnumerator nested) { co._stack.Push(nested); continue; }
				return;                                   // null or anything else: the next frame
			}
		}

		static void StepCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co._done || co._steppedFrame == frame) continue;   // started this frame: from the next
				if (Object.IsNull(co._owner) || !co._owner._gameObject.activeInHierarchy) { Finish(co); continue; }
				if (!Alive(co._owner)) continue;
				if (co._waitFor is not null && !co._waitFor._done) continue;
				if (time + 1e-5 < co._resumeAt) continue;
				co._steppedFrame = frame;
				Advance(co);
			}
		}

		// ================================================================ 2D collisions

		// Two enabled BoxCollider2D on active objects that start to overlap this frame, at least one with a
		// Rigidbody2D (on its object or a parent), each get OnCollisionEnter2D naming the other.
		static void StepCollisions()
		{
			// Boxes are axis-aligned rectangles at the transform position, sized by size and
			// lossyScale; Unity's BoxCollider2D also applies its offset and the object's rotation.
			var colliders = new List<BoxCollider2D>();
			foreach (Component c in components)
				if (c is BoxCollider2D box && box.enabled && Alive(box) && box._gameObject.activeInHierarchy) colliders.Add(box);
			var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			var entered = new List<(BoxCollider2D, BoxCollider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					BoxCollider2D a = colliders[i], b = colliders[j];
					if (ReferenceEquals(a._gameObject, b._gameObject)) continue;
					Rigidbody2D ra = Body(a), rb = Body(b);
					// Any Rigidbody2D counts, kinematic or not; in Unity a kinematic body gets no
					// contact with a collider that has no body or with another kinematic body
					// unless useFullKinematicContacts is set.
					if (ra is null && rb is null) continue;
					if (ra is not null && ReferenceEquals(ra, rb)) continue;
					if (!Overlap(a, b)) continue;
					now.Add((a, b));
					if (!touching.Contains((a, b))) entered.Add((a, b));
				}
			touching = now;
			// Only entering is reported; Unity also sends OnCollisionStay2D and OnCollisionExit2D,
			// and gives trigger colliders OnTriggerEnter2D instead, none of which this stub does.
			foreach (var (a, b) in entered)
			{
				Collide(a, b);
				Collide(b, a);
			}
		}

		static Rigidbody2D Body(BoxCollider2D c)
		{
			for (Transform t = c._gameObject._transform; t is not null; t = t._parent)
			{
				Rigidbody2D body = t._gameObject.GetComponent<Rigidbody2D>();
				if (body is not null) return body;
			}
			return null;
		}

		static bool Overlap(BoxCollider2D a, BoxCollider2D b)
		{
			Box(a, out float ax, out float ay, out float aw, out float ah);
			Box(b, out float bx, out float by, out float bw, out float bh);
			return Math.Abs(ax - bx) < (aw + bw) / 2f && Math.Abs(ay - by) < (ah + bh) / 2f;
		}

		static void Box(BoxCollider2D c, out float x, out float y, out float w, out float h)
		{
			Vector3 p = c._gameObject._transform.position, s = c._gameObject._transform.lossyScale;
			x = p.x;
			y = p.y;
			w = Math.Abs(c.size.x * s.x);
			h = Math.Abs(c.size.y * s.y);
		}

		static void Collide(BoxCollider2D self, BoxCollider2D other)
		{
			GameObject go = self._gameObject;
			if (go._destroyed || !go.activeInHierarchy) return;
			var collision = new Collision2D(other._gameObject);
			foreach (Component c in go._components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb._destroyed) continue;
				MethodInfo m = MessageMethods(mb.GetType(), "OnCollisionEnter2D")
					.FirstOrDefault(x => x.GetParameters().Length == 0 || x.GetParameters()[0].ParameterType.IsAssignableFrom(typeof(Collision2D)));
				if (m is not null) Invoke(mb, m, m.GetParameters().Length == 0 ? null : new object[] { collision });
			}
		}

		// ================================================================ destroy and scenes

		internal static void Destroy(Object obj)
		{
			if (Object.IsNull(obj) || obj._pendingDestroy) return;
			GameObject owner = obj as GameObject ?? (obj as Component)?._gameObject;
			if (owner is not null && owner._isAsset)
			{
				Console.Error.WriteLine("Destroying assets is not permitted to avoid data loss: " + obj.name);
				return;
			}
			if (obj is Transform)
			{
				Console.Error.WriteLine("Destroying the transform component is not permitted; destroy the GameObject instead.");
				return;
			}
			obj._pendingDestroy = true;
			destroyQueue.Add(obj);
		}

		static void EndOfFrame()
		{
			ProcessDestroyQueue();
			if (pendingScene is not null)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadSceneNow(name);
			}
		}

		static void ProcessDestroyQueue()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object obj in batch)
				{
					if (obj._destroyed) continue;
					if (obj is GameObject go) DestroyNow(go);
					else if (obj is Component c) DestroyNow(c);
					else obj._destroyed = true;
				}
			}
			Compact();
		}

		static void DestroyNow(GameObject go)
		{
			List<GameObject> tree = Tree(go);
			foreach (GameObject g in tree)
				foreach (Component c in g._components.ToArray())
					if (c is MonoBehaviour mb && mb._awoken && !mb._destroyed) Call(mb, "OnDestroy");
			if (go._transform._parent is not null) go._transform._parent._children.Remove(go._transform);
			foreach (GameObject g in tree)
			{
				g._destroyed = true;
				foreach (Component c in g._components) c._destroyed = true;
			}
			EndCoroutinesOfDestroyed();
			listsDirty = true;
		}

		static void DestroyNow(Component c)
		{
			if (c is MonoBehaviour mb && mb._awoken) Call(mb, "OnDestroy");
			c._gameObject._components.Remove(c);
			c._destroyed = true;
			EndCoroutinesOfDestroyed();
			listsDirty = true;
		}

		static void EndCoroutinesOfDestroyed()
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co._owner._destroyed) Finish(co);
		}

		static void Compact()
		{
			if (!listsDirty) return;
			listsDirty = false;
			objects.RemoveAll(g => g._destroyed);
			components.RemoveAll(c => c._destroyed);
		}

		internal static void RequestScene(string name) { pendingScene = name; }

		static void LoadSceneNow(string name)
		{
			if (!scenes.TryGetValue(name, out Action builder))
			{
				Console.Error.WriteLine("Scene '" + name + "' couldn't be loaded because it has not been registered (Engine.RegisterScene).");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (!go._destroyed && go._transform._parent is null && !go._keep) DestroyNow(go);
			ProcessDestroyQueue();
			touching.Clear();
			Build(builder);
		}

		// ================================================================ searches

		internal static GameObject FindPath(string path, bool activeOnly)
		{
			if (string.IsNullOrEmpty(path)) return null;
			string[] parts = path.Split('/');
			foreach (GameObject go in objects)
			{
				if (go._destroyed || (activeOnly && !go.activeInHierarchy)) continue;
				if (go._name != parts[parts.Length - 1]) continue;
				Transform t = go._transform;
				bool match = true;
				for (int i = parts.Length - 1; i >= 0; i--)
				{
					if (t is null || t._gameObject._name != parts[i]) { match = false; break; }
					t = t._parent;
				}
				if (match) return go;
			}
			return null;
		}

		internal static Camera MainCamera()
		{
			foreach (Component c in components)
				if (c is Camera cam && !cam._destroyed && cam.enabled && cam._gameObject._tag == "MainCamera" && cam._gameObject.activeInHierarchy)
					return cam;
			return null;
		}

		// ================================================================ assets (Resources)

		static string NormalizePath(string path)
		{
			return (path ?? string.Empty).Replace('\\', '/').Trim('/');
		}

		static bool Fits(Object asset, Type type, out Object result)
		{
			result = null;
			if (Object.IsNull(asset)) return false;
			if (type.IsInstanceOfType(asset)) { result = asset; return true; }
			return false;
		}

		internal static Object LoadAsset(string path)
		{
			path = NormalizePath(path);
			foreach (var entry in assets)
				if (entry.Key == path && Fits(entry.Value, typeof(Object), out Object found)) return found;
			return TextFiles.Load(path);
		}

		internal static List<Object> LoadAllAssets(string path, Type type)
		{
			path = NormalizePath(path);
			var found = new List<Object>();
			foreach (var entry in assets)
			{
				if (!(path.Length == 0 || entry.Key == path || entry.Key.StartsWith(path + "/", StringComparison.Ordinal))) continue;
				if (Fits(entry.Value, type, out Object asset)) { if (!found.Contains(asset)) found.Add(asset); }
			}
			return found;
		}

		// ================================================================ Instantiate

		internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			// Only a GameObject original is cloned here (a Component leaves source null); Unity
			// also accepts a Component and returns the matching component on the clone.
			GameObject source = original as GameObject;

			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(source, map);
			clone._name = source._name + "(Clone)";
			foreach (var pair in map.ToArray())
				if (pair.Key is Component from && !(from is Transform))
				{
					var to = (Component)pair.Value;
					Cloning.CopyFields(from, to, map);
					to.OnCloned();
				}

			Transform t = clone._transform;
			// With a parent the copied local position, rotation and scale are kept and any
			// position or rotation argument is ignored; Unity's overload taking position, rotation
			// and parent places the clone at that world position and rotation.
			if (parent is not null && !parent._destroyed)
			{
				t._parent = parent;
				parent._children.Add(t);
			}
			else
			{
				t._localPosition = position ?? source._transform.position;
				t._localEulerAngles = rotation.HasValue ? rotation.Value.eulerAngles : source._transform.eulerAngles;
			}

			if (!Building && clone.activeInHierarchy) AwakeTree(clone);
			return clone;
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			var go = new GameObject(source._name);
			go._activeSelf = source._activeSelf;
			go._tag = source._tag;
			map[source] = go;
			map[source._transform] = go._transform;
			go._transform._localPosition = source._transform._localPosition;
			go._transform._localEulerAngles = source._transform._localEulerAngles;
			go._transform._localScale = source._transform._localScale;
			foreach (Component c in source._components)
			{
				if (c is Transform || c._destroyed) continue;
				map[c] = AddComponent(go, c.GetType(), false);
			}
			foreach (Transform child in source._transform._children)
			{
				GameObject childClone = CloneTree(child._gameObject, map);
				childClone._transform._parent = go._transform;
				go._transform._children.Add(childClone._transform);
			}
			return go;
		}
	}
}
