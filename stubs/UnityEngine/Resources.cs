// Stand-in for the Unity engine (UnityEngine): plain, no renderer. Resources and the asset types it hands
// out: TextAsset (the text files under the Resources folder, looked up in
// Path.Combine(AppContext.BaseDirectory, "Resources") by path without extension), Texture2D and Sprite
// (blank placeholders: no pixels are drawn). Other assets are the ones the host registered with
// Engine.RegisterAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return Engine.LoadAsset(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return (T)Engine.LoadAsset(path, typeof(T)); }

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return Engine.LoadAllAssets(path, typeof(T)).Cast<T>().ToArray();
		}
	}

	public class TextAsset : Object
	{
		readonly string _text;

		public TextAsset() : this(string.Empty) { }
		public TextAsset(string text) { _text = text ?? string.Empty; }

		public string text { get { return _text; } }

		public override string ToString() { return _text; }
	}

	// The text files of the Resources folder, each loaded once.
	internal static class TextFiles
	{
		static readonly string[] Extensions = { ".txt", ".json", ".xml", ".csv", ".bytes", ".html", ".htm", ".yaml", ".fnt" };
		static readonly Dictionary<string, TextAsset> loaded = new Dictionary<string, TextAsset>();

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		internal static TextAsset Load(string path)
		{
			if (path.Length == 0) return null;
			string full = Path.Combine(Root, path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*")
				.Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full) && Extensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
				.OrderBy(f => f, StringComparer.Ordinal)
				.FirstOrDefault();
			return file is null ? null : Read(file);
		}

		internal static IEnumerable<TextAsset> LoadAll(string path)
		{
			var found = new List<TextAsset>();
			TextAsset single = Load(path);
			if (single is not null) found.Add(single);
			string dir = Path.Combine(Root, path);
			if (Directory.Exists(dir))
				foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
					if (Extensions.Contains(Path.GetExtension(f).ToLowerInvariant())) found.Add(Read(f));
			return found;
		}

		static TextAsset Read(string file)
		{
			if (!loaded.TryGetValue(file, out TextAsset asset))
			{
				asset = new TextAsset(File.ReadAllText(file, Encoding.UTF8));
				asset.name = Path.GetFileNameWithoutExtension(file);
				loaded[file] = asset;
			}
			return asset;
		}
	}

	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
	}

	public class Texture : Object
	{
		internal int _width, _height;

		public int width { get { return _width; } }
		public int height { get { return _height; } }
	}

	public class Texture2D : Texture
	{
		Color32[] _pixels;
		internal readonly List<Sprite> _sprites = new List<Sprite>();   // made from it by Sprite.Create

		public Texture2D(int width, int height)
		{
			_width = width;
			_height = height;
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

		public void SetPixels32(Color32[] colors) { _pixels = colors; }

		public void Apply() { }

		// The sprites made from it; one covering the whole texture when none was made.
		internal List<Sprite> Sprites()
		{
			if (_sprites.Count == 0)
				Sprite.Create(this, new Rect(0f, 0f, _width, _height), new Vector2(0.5f, 0.5f)).name = name;
			return _sprites;
		}
	}

	public class Sprite : Object
	{
		Texture2D _texture;
		Rect _rect;

		Sprite() { }

		public Texture2D texture { get { return _texture; } }
		public Rect rect { get { return _rect; } }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			var sprite = new Sprite { _texture = texture, _rect = rect };
			sprite.name = texture is null ? string.Empty : texture.name;
			texture?._sprites.Add(sprite);
			return sprite;
		}
	}
}
