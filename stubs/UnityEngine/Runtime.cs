// Stand-in for the Unity engine (UnityEngine): plain, no renderer. The player's surroundings: Input (keys
// and mouse as the host sets them: Input.SetKey / SetMousePosition), KeyCode, Time
// (advanced only by Engine.Step), Debug.Log (prints a line), Application (Quit prints "quit"), Screen
// (fixed 1024 x 768) and ScreenCapture (writes a blank placeholder PNG: there is no renderer).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public enum KeyCode
	{
		Space = 32,
		Q = 113,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static Vector3 mouse;

		static readonly Dictionary<string, KeyCode> keyNames = new Dictionary<string, KeyCode>
		{
			{ "space", KeyCode.Space }, { "q", KeyCode.Q }, { "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow },
			{ "right", KeyCode.RightArrow }, { "left", KeyCode.LeftArrow },
		};

		// A key string as Unity's Input.GetKey(string) takes it ("q", "up", "space").
		static bool TryKeyString(string name, out KeyCode key)
		{
			return keyNames.TryGetValue(name ?? string.Empty, out key);
		}

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }

		public static bool GetKey(string name)
		{
			if (!TryKeyString(name, out KeyCode key)) throw new ArgumentException("Input Key named: " + name + " is unknown");
			return GetKey(key);
		}

		public static Vector3 mousePosition { get { return mouse; } }

		// --- host surface (not Unity API)

		// key: a KeyCode name ("UpArrow", "Space", "Q") or a key string ("q", "up", "space").
		public static void SetKey(string key, bool down)
		{
			if (!TryKeyCodeName(key, out KeyCode code) && !TryKeyString(key, out code) && !TryKeyString(key?.ToLowerInvariant(), out code))
				throw new ArgumentException("Unknown key: " + key);
			if (down) keys.Add(code); else keys.Remove(code);
		}

		static bool TryKeyCodeName(string key, out KeyCode code)
		{
			code = default;
			if (string.IsNullOrEmpty(key) || char.IsDigit(key[0]) || key[0] == '-') return false;
			return Enum.TryParse(key, true, out code) && Enum.IsDefined(typeof(KeyCode), code) && (key.Length > 1 || char.IsUpper(key[0]));
		}

		public static void SetMousePosition(Vector3 position) { mouse = position; }

		internal static void Clear()
		{
			keys.Clear();
			mouse = Vector3.zero;
		}
	}

	// Frame time, advanced only by Engine.Step (deterministic: realtimeSinceStartup is the frame time).
	public static class Time
	{
		public static float deltaTime { get { return Engine.deltaTime; } }
		public static float realtimeSinceStartup { get { return (float)Engine.time; } }
		public static int captureFramerate { get; set; }   // kept, not used: frames are as long as the host steps them
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message is null ? "Null" : message.ToString()); }
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;

		public static void Quit() { Console.Out.WriteLine("quit"); }
	}

	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public static class ScreenCapture
	{
		// No renderer: writes a blank placeholder image (a valid 1 x 1 PNG) at that path.
		public static void CaptureScreenshot(string filename)
		{
			try { File.WriteAllBytes(filename, BlankPng()); }
			catch (Exception e) { Console.Error.WriteLine("CaptureScreenshot: " + e.Message); }
		}

		static byte[] BlankPng()
		{
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			// 1 x 1, 8 bits, RGBA, deflate, no filter, no interlace
			Chunk(png, "IHDR", new byte[] { 0, 0, 0, 1, 0, 0, 0, 1, 8, 6, 0, 0, 0 });
			var data = new MemoryStream();
			using (var z = new ZLibStream(data, CompressionLevel.Optimal, true))
				z.Write(new byte[] { 0, 0, 0, 0, 255 }, 0, 5);   // filter byte, one opaque black pixel
			Chunk(png, "IDAT", data.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] typeBytes = Encoding.ASCII.GetBytes(type);
			WriteUInt(s, (uint)data.Length);
			s.Write(typeBytes, 0, 4);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte[] part in new[] { typeBytes, data })
				foreach (byte b in part)
				{
					crc ^= b;
					for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
				}
			WriteUInt(s, crc ^ 0xFFFFFFFF);
		}

		static void WriteUInt(Stream s, uint v)
		{
			s.WriteByte((byte)(v >> 24));
			s.WriteByte((byte)(v >> 16));
			s.WriteByte((byte)(v >> 8));
			s.WriteByte((byte)v);
		}
	}
}
