// The host's command loop: reads one command a line from standard input and does what the player and Unity
// would do (load a scene, let time pass, press keys, click a button, inspect what is on screen).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
	public static class Program
	{
		public static void Main()
		{
			// UTF-8 so non-ASCII text read from components (the game's own strings are Japanese)
			// prints intact.
			Console.OutputEncoding = Encoding.UTF8;
			Host.Init();
			Engine.Reset();
			// Goes through Command like a typed line, so the first scene gets the same two frames,
			// stderr capture and error lines.
			Host.Command("scene SceneMain");
			string line;
			while ((line = Console.ReadLine()) != null) Host.Command(line);
		}
	}

	/// <summary>
	/// Commands run one at a time and share the captured-stderr state below: Command sets it up,
	/// and Steps and the finally block drain it through Flush, so engine log messages appear as
	/// error lines next to the output that caused them.
	/// </summary>
	public static class Host
	{
		static bool _init;
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
		/// <summary>
		/// DeclaredOnly because Methods walks the base chain itself; without it each inherited
		/// method would be listed again at every level.
		/// </summary>
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Registers the scene builders and the assets, once.
		public static void Init()
		{
			if (_init) return;
			_init = true;
			// Also sets the thread's culture, so number parsing and formatting inside the game's
			// scripts behave the same on any machine, not only the Inv calls here.
			CultureInfo.CurrentCulture = Inv;
			Scenes.Register();
		}

		// Runs one command line, printing to Console.Out. Errors print as one line starting with "error:",
		// also what the engine logs (an exception in a script's Update, a coroutine, a tween...: the frame goes on).
		public static void Command(string line)
		{
			var a = Split(line);
			if (a.Count == 0 || a[0].StartsWith("#")) return;
			// Stderr goes to a fresh buffer for this command; _last is cleared so a message that
			// also ended the previous command still prints once here.
			_err = Console.Error;
			_log = new System.IO.StringWriter();
			_last = null;
			Console.SetError(_log);
			try
			{
				switch (a[0])
				{
					case "scene": Need(a, 2, "scene NAME"); SceneManager.LoadScene(Rest(a, 1)); Steps(2); break; // the frame that loads it, then its first frame (Start)
					// Seconds become 60 frames each, rounded: wait 0.5 runs 30 frames, wait 0.01
					// runs Math.Round(0.6) = 1, and a value under about 0.008 or a negative one
					// runs none.
					case "wait": Need(a, 2, "wait SECONDS"); Steps((int)Math.Round(float.Parse(a[1], Inv) * 60)); break;
					case "key":
						Need(a, 3, "key KEY down|up");
						if (a[2] != "down" && a[2] != "up") throw new ArgumentException("usage: key KEY down|up");
						Input.SetKey(a[1], a[2] == "down");
						break;
					case "mouse": Need(a, 3, "mouse X Y"); Input.SetMousePosition(new Vector3(float.Parse(a[1], Inv), float.Parse(a[2], Inv), 0)); break;
					case "call": Need(a, 3, "call PATH METHOD [ARG...]"); Call(a); break;
					case "new": Need(a, 2, "new PATH [COMPONENT...]"); New(a); break;
					case "set": Need(a, 5, "set PATH COMPONENT FIELD VALUE"); Set(a); break;
					case "show": Need(a, 2, "show PATH"); Show(Rest(a, 1)); break;
					default: Console.WriteLine("error: unknown command: " + a[0]); break;
				}
			}
			catch (Exception e) { Error(e); }
			finally
			{
				Console.SetError(_err);
				Flush();
			}
		}

		static System.IO.TextWriter _err;
		static System.IO.StringWriter _log;
		/// <summary>
		/// _last is the previous error line Flush printed, so a message repeated back to back, such
		/// as one Update throwing every frame of a wait, prints once.
		/// </summary>
		static string _last;

		// The engine's log (stderr) stays on stderr; each message (not its stack lines) is also an error line.
		static void Flush()
		{
			var text = _log.ToString();
			_log.GetStringBuilder().Clear();
			if (text.Length == 0) return;
			_err.Write(text);
			foreach (var l in text.Split('\n').Select(x => x.TrimEnd('\r')))
			{
				// Lines starting with whitespace are the stack frames LogException writes after
				// each message; skipping them and repeats of _last leaves one error line per
				// message, e.g. one for 60 identical exceptions during wait 1.
				if (l.Length == 0 || char.IsWhiteSpace(l[0]) || l == _last) continue;
				Console.WriteLine("error: " + l);
				_last = l;
			}
		}

		//------------------
		// Commands
		//------------------
		static void Steps(int frames)
		{
			string last = null;
			for (int i = 0; i < frames; i++)
			{
				// Script callbacks are caught inside Engine.Step, so what escapes here comes from
				// the engine itself; it prints once per run of identical messages and the
				// remaining frames still run.
				try { Engine.Step(); }
				catch (Exception e)
				{
					var s = Describe(e);
					if (s != last) Console.WriteLine(s);
					last = s;
				}
				Flush();
			}
		}

		static void Call(List<string> a)
		{
			var go = Find(a[1]);
			if (go == null) return;
			var args = a.Skip(3).ToArray();
			int found = 0;
			foreach (var c in Components(go))
			{
				// Per component, the candidate with the fewest parameters that can still take all
				// given arguments: for call Door open 1, open() is excluded and open(int) wins
				// over open(int, bool). Methods lists derived classes first and OrderBy is stable,
				// so among equal counts the most derived declaration is chosen.
				var m = Methods(c.GetType()).Where(x => x.Name == a[2] && x.GetParameters().Length >= args.Length)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				if (m == null) continue;
				found++;
				var ps = m.GetParameters();
				var vals = new object[ps.Length];
				// Missing arguments take the parameter's declared default, else the zero value for
				// value types or null, so open(int, bool) called with one argument gets false.
				for (int i = 0; i < ps.Length; i++)
					vals[i] = i < args.Length ? Convert(args[i], ps[i].ParameterType)
						: ps[i].HasDefaultValue ? ps[i].DefaultValue
						: ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
				object r;
				try { r = m.Invoke(c, vals); }
				catch (TargetInvocationException e) { Error(e.InnerException); continue; }
				// Every component with a matching method is called, in component order; each
				// non-void result prints as Type.Method => value, e.g. Counter.Get => 3.
				if (m.ReturnType != typeof(void)) Console.WriteLine(c.GetType().Name + "." + m.Name + " => " + Fmt(r));
			}
			if (found == 0) Console.WriteLine("error: no method " + a[2] + " taking " + args.Length + " argument(s) on " + a[1]);
		}

		static void New(List<string> a)
		{
			var names = a[1].Split('/');
			GameObject cur = null;
			for (int i = 0; i < names.Length; i++)
			{
				GameObject go = null;
				if (i == 0)	// an object already at PATH gets the components (made after its children, as in the editor)
					go = Engine.AllObjects.FirstOrDefault(g => g.transform.parent == null && g.name == names[0]);
				else
				{
					// Deeper levels look only among the direct children of the previous level, and
					// the first level only at root objects, inactive ones included; so new A/B/C
					// adds B and C under an existing A and creates only what is missing.
					var t = cur.transform.Find(names[i]);
					if (t != null) go = t.gameObject;
				}
				if (go == null)
				{
					go = new GameObject();
					go.name = names[i];
					if (cur != null) go.transform.SetParent(cur.transform, false);
				}
				cur = go;
			}
			// Components go on the last object of the path, in the given order; an unknown name
			// prints an error and the rest are still added.
			foreach (var name in a.Skip(2))
			{
				var t = FindType(name);
				if (t == null) Console.WriteLine("error: no component type " + name);
				else cur.AddComponent(t);
			}
		}

		static void Set(List<string> a)
		{
			var go = Find(a[1]);
			if (go == null) return;
			// The first component whose type or any base type has that short or full name, so a
			// base class name also matches its subclasses.
			var c = Components(go).FirstOrDefault(x => Named(x.GetType(), a[2]));
			if (c == null) { Console.WriteLine("error: no component " + a[2] + " on " + a[1]); return; }
			// The value is all remaining tokens joined by single spaces, so set Title Text text
			// Hello world sets "Hello world" without quotes.
			var value = Rest(a, 4);
			var f = c.GetType().GetField(a[3], BindingFlags.Instance | BindingFlags.Public);
			var p = f == null ? c.GetType().GetProperty(a[3], BindingFlags.Instance | BindingFlags.Public) : null;
			if (f != null) f.SetValue(c, Convert(value, f.FieldType));
			else if (p != null && p.CanWrite) p.SetValue(c, Convert(value, p.PropertyType));
			else Console.WriteLine("error: no public field " + a[3] + " on " + a[2]);
		}

		// One line for the object, then one line per component with what the player sees of it.
		static void Show(string path)
		{
			var go = Find(path);
			if (go == null) return;
			var t = go.transform;
			bool shown = true;
			// shown ends false if the object or any ancestor is inactive; an object active itself
			// under an inactive parent prints active=true (parent inactive).
			for (var p = t; p != null; p = p.parent) shown &= p.gameObject.activeSelf;
			var kids = new List<string>();
			foreach (Transform k in t) kids.Add(k.name);
			Console.WriteLine(path + ": active=" + Fmt(go.activeSelf) + (go.activeSelf && !shown ? " (parent inactive)" : "")
				+ (go.tag != null && go.tag != "Untagged" ? " tag=" + go.tag : "")
				+ " pos=" + Fmt(t.position) + " scale=" + Fmt(t.localScale) + " rot=" + Fmt(t.eulerAngles)
				+ (kids.Count > 0 ? " children=[" + string.Join(", ", kids.Take(12)) + (kids.Count > 12 ? ", ... " + kids.Count : "") + "]" : ""));
			foreach (var c in Components(go))
			{
				if (c is Transform) continue;
				var type = c.GetType();
				var sb = new StringBuilder("  " + type.Name + ":");
				// The game's own scripts list enabled and every public instance field of their
				// classes, walking base classes only while they stay in the game's assembly;
				// engine components list those names in Visible that they have.
				if (type.Assembly == typeof(SceneMain).Assembly)
				{
					Add(sb, c, "enabled");
					for (var bt = type; bt != null && bt.Assembly == type.Assembly; bt = bt.BaseType)
						foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
							sb.Append(" " + f.Name + "=" + Fmt(f.GetValue(c)));
				}
				else
					foreach (var n in Visible) Add(sb, c, n);
				Console.WriteLine(sb);
			}
		}

		static readonly string[] Visible = { "enabled", "text", "color", "sprite", "sharedMaterial", "sharedMesh", "isPlaying", "intensity",
			"orthographicSize", "size", "isKinematic", "triggers" };

		static void Add(StringBuilder sb, object o, string name)
		{
			var v = Read(o, name, out bool ok);
			if (!ok) return;
			if (v is Material || v is Mesh)
			{
				sb.Append(" " + name + "=" + Fmt(((UnityEngine.Object)v).name));
				foreach (var n in new[] { "color", "mainTextureOffset", "mainTextureScale", "vertexCount" })
				{
					var x = Read(v, n, out bool has);
					if (has) sb.Append(" " + n + "=" + Fmt(x));
				}
			}
			else sb.Append(" " + name + "=" + Fmt(v));
		}

		static object Read(object o, string name, out bool ok)
		{
			ok = true;
			var p = o.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
			if (p != null && p.CanRead && p.GetIndexParameters().Length == 0)
			{
				try { return p.GetValue(o); } catch { ok = false; return null; }
			}
			var f = o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public);
			if (f != null) return f.GetValue(o);
			ok = false;
			return null;
		}

		//------------------
		// Helpers
		//------------------
		static GameObject Find(string path)
		{
			var go = Engine.FindAny(path);
			if (go == null) Console.WriteLine("error: no object " + path);
			return go;
		}

		/// <summary>
		/// ToList takes a snapshot so a called method that adds or removes components does not
		/// disturb the loop; entries comparing equal to null are dropped.
		/// </summary>
		static IEnumerable<Component> Components(GameObject go) => go.GetComponents<Component>().Where(c => c != null).ToList();

		static IEnumerable<MethodInfo> Methods(Type t)
		{
			for (; t != null && t != typeof(object); t = t.BaseType)
				foreach (var m in t.GetMethods(Any)) yield return m;
		}

		static bool Named(Type t, string name)
		{
			for (; t != null; t = t.BaseType) if (t.Name == name || t.FullName == name) return true;
			return false;
		}

		static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
		static Type FindType(string name)
		{
			if (_types.TryGetValue(name, out var t)) return t;
			var asms = new[] { typeof(SceneMain).Assembly, typeof(GameObject).Assembly, typeof(UnityEngine.UI.Image).Assembly };
			// Searches the game, engine and UI assemblies (Distinct drops duplicates when two are
			// the same assembly) for the first concrete Component type with that short or full
			// name; misses are cached as null too.
			t = asms.Distinct().SelectMany(x => x.GetTypes())
				.FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract);
			return _types[name] = t;
		}

		// Text to a value of the type a parameter or field wants; null for what text cannot be (e.g. ICallable).
		static object Convert(string s, Type t)
		{
			if (t == typeof(string) || t == typeof(object)) return s;
			if (t == typeof(int)) return int.Parse(s, Inv);
			if (t == typeof(float)) return float.Parse(s, Inv);
			if (t == typeof(double)) return double.Parse(s, Inv);
			if (t == typeof(bool)) return bool.Parse(s);
			if (t.IsEnum) return Enum.Parse(t, s);
			if (t == typeof(Vector3) || t == typeof(Vector2) || t == typeof(Color))
			{
				// Comma-separated numbers: "1,2" as a Vector3 gives (1,2,0), "1,0,0" as a Color
				// gives alpha 1; fewer numbers than x,y or r,g,b throw, extra ones are ignored.
				var n = s.Split(',').Select(x => float.Parse(x, Inv)).ToArray();
				if (t == typeof(Vector2)) return new Vector2(n[0], n[1]);
				if (t == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
				return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
			}
			if (t.IsArray)
			{
				var parts = s.Split(',');
				var arr = Array.CreateInstance(t.GetElementType(), parts.Length);
				for (int i = 0; i < parts.Length; i++) arr.SetValue(Convert(parts[i], t.GetElementType()), i);
				return arr;
			}
			// Objects are found by path (inactive too), components through their object's path,
			// other engine objects by Resources path; each is null when not found or of another
			// type.
			if (t == typeof(GameObject)) return Engine.FindAny(s);
			if (typeof(Component).IsAssignableFrom(t)) { var g = Engine.FindAny(s); return g == null ? null : g.GetComponent(t); }
			if (typeof(UnityEngine.Object).IsAssignableFrom(t)) { var o = Resources.Load(s); return t.IsInstanceOfType(o) ? o : null; }	// an asset (material, mesh)
			return null;
		}

		static string Fmt(object v)
		{
			switch (v)
			{
				case null: return "null";
				case bool b: return b ? "true" : "false";
				case float f: return f.ToString("0.###", Inv);
				case double d: return d.ToString("0.###", Inv);
				case string s: return "\"" + s.Replace("\r", "").Replace("\n", "\\n") + "\"";
				case Vector3 p: return "(" + Fmt(p.x) + "," + Fmt(p.y) + "," + Fmt(p.z) + ")";
				case Vector2 p: return "(" + Fmt(p.x) + "," + Fmt(p.y) + ")";
				case Color c: return "(" + Fmt(c.r) + "," + Fmt(c.g) + "," + Fmt(c.b) + "," + Fmt(c.a) + ")";
				case UnityEngine.Audio.AudioMixer m:
					var vols = new[] { "BGMVolume", "SEVolume" }.Where(n => m.GetFloat(n, out float _))
						.Select(n => { m.GetFloat(n, out float v); return n + "=" + Fmt(v); });
					return m.name + "(" + string.Join(",", vols) + ")";
				case UnityEngine.Object o: return o ? o.name : "null";
				case System.Collections.IList a: return "[" + string.Join(",", a.Cast<object>().Take(10).Select(Fmt)) + (a.Count > 10 ? ",...(" + a.Count + ")" : "") + "]";
				default: return System.Convert.ToString(v, Inv);
			}
		}

		static void Error(Exception e) => Console.WriteLine(Describe(e));

		static string Describe(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			// The first frame, from the throw site outward, that has file information gives the
			// (at file:line method) suffix; with no such frame the suffix is left out.
			var at = new StackTrace(e, true).GetFrames()?.FirstOrDefault(f => f.GetFileName() != null);
			return "error: " + e.GetType().Name + ": " + e.Message.Replace("\n", " ")
				+ (at == null ? "" : " (at " + System.IO.Path.GetFileName(at.GetFileName()) + ":" + at.GetFileLineNumber() + " " + at.GetMethod()?.Name + ")");
		}

		static void Need(List<string> a, int n, string usage)
		{
			if (a.Count < n) throw new ArgumentException("usage: " + usage);
		}

		static string Rest(List<string> a, int from) => string.Join(" ", a.Skip(from));

		// Splits on spaces; "double quotes" keep spaces (for "Main Camera").
		static List<string> Split(string line)
		{
			var r = new List<string>();
			var sb = new StringBuilder();
			bool q = false, any = false;
			foreach (var ch in line ?? "")
			{
				// A quote toggles quoting, is dropped and marks the token present, so "" gives an
				// empty token and ab"c d" gives abc d; an unclosed quote runs to the end of the
				// line.
				if (ch == '"') { q = !q; any = true; }
				else if (char.IsWhiteSpace(ch) && !q) { if (any) r.Add(sb.ToString()); sb.Clear(); any = false; }
				else { sb.Append(ch); any = true; }
			}
			if (any) r.Add(sb.ToString());
			return r;
		}
	}
}
