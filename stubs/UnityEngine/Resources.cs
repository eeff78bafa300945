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
		public static Object Load(string path) { return Engine.LoadAsset(path); }

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return Engine.LoadAllAssets(path, typeof(T)).Cast<T>().ToArray();
		}
	}

	public class TextAsset : Object
	{
		readonly string _text;

		public TextAsset(string text) { _text = text ?? string.Empty; }

		public string text { get { return _text; } }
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
		ARGB32 = 5,
	}

	public class Texture : Object
	{
		internal int _width;

		public int width { get { return _width; } }
	}

	public class Texture2D : Texture
	{
		Color32[] _pixels;

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			_width = width;
		}

		public void SetPixels32(Color32[] colors) { _pixels = colors; }

		public void Apply() { }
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
			return sprite;
		}
	}
}
