// The scenes, as the Unity editor saved them: each builder makes the objects a scene's scripts look up, with the
// scripts attached and their public fields set as in the inspector, Canvas widgets before the scene script.
// The assets (prefabs, materials, blank placeholder sprites) are registered under the names the code loads.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Example
{
	public static class Scenes
	{
		/// <summary>
		/// The count of dungeons and their characters: SceneMain makes this many map points,
		/// SceneSearch this many dungeons, SceneBattle this many battle characters, and Assets this
		/// many sets of per-character sprites, each numbered 1 to Characters.
		/// </summary>
		const int Characters = 5;

		public static void Register()
		{
			// Assets has to run before any scene is built, because the builders read Wall, Floor,
			// QuadMesh and Mixer and load the prefabs that Assets registers. If a scene were built
			// first, those statics would still be null.
			Engine.Build(Assets);
			// With an empty builder, loading this scene only logs its name and creates no objects.
			Scene("SceneStart", () => { });	// its script is not in the project
			Scene("SceneMain", SceneMain);
			Scene("SceneSearch", SceneSearch);
			Scene("SceneBattle", SceneBattle);
			Scene("ScenePictureBook", ScenePictureBook);
			Scene("SceneDeck", SceneDeck);
		}

		/// <summary>
		/// The builder does not run when it is registered. It runs each time the registered
		/// callback is invoked, after the name is logged and inside Engine.Build.
		/// </summary>
		static void Scene(string name, Action build)
		{
			Engine.RegisterScene(name, () => {
				Console.WriteLine("scene: " + name);
				Engine.Build(build);
			});
		}

		//------------------
		// SceneMain: the menu, the map with a point per dungeon, the config window
		//------------------
		static void SceneMain()
		{
			Camera();
			var canvas = Go(null, "Canvas");
			Img(canvas, "Background");
			Color(Img(canvas, "Film"), 0, 0, 0, 0.5f);
			var buttons = Go(canvas, "Buttons");
			// Each entry is "object name|label", split at the bar. For example, "Map|探索" gives a
			// MapButton whose Text child shows the label.
			foreach (var b in new[] { "Map|探索", "Collection|図鑑", "Deck|デッキ", "Option|設定", "End|終了" })
				Txt(Img(buttons, b.Split('|')[0] + "Button"), "Text", b.Split('|')[1]);

			var map = Img(canvas, "Map");
			for (int i = 1; i <= Characters; i++)
			{
				var point = Img(map, "SearchPoint_" + i, typeof(SearchPoint));
				point.GetComponent<SearchPoint>()._id = i;
				// The points step 150 across and alternate in height: point 1 sits at (-300, 40),
				// point 2 at (-150, 0), and point 5 at (300, 40).
				Pos(point, -300 + 150 * (i - 1), 40 * (i % 2));
			}

			// This is the menu variant, so the window gets only the common parts.
			SerifWindow(canvas, false);

			var config = Img(canvas, "Config");
			var win = Img(config, "MainWin");
			var labels = new[] { "BGM", "SE", "SpecialCardFirst" };
			for (int i = 0; i < labels.Length; i++)
			{
				// The three rows sit at y = 120, 40 and -40.
				var select = Go(win, "SelectButton_" + labels[i], typeof(AudioSource), typeof(ButtonSelect));
				Pos(select, 100, 120 - 80 * i);
				// The ON image starts fully transparent and OFF keeps its colour.
				Alpha(Img(select, "ON"), 0);
				Img(select, "OFF");
			}
			Txt(win, "Option", "オプション");
			Txt(Img(win, "SaveDeleteButton"), "Text", "セーブデータ削除");
			Txt(Img(win, "CloseButton"), "Text", "閉じる");
			var reset = Go(config, "SaveReset");
			var resetWin = Img(reset, "Win");
			Txt(resetWin, "Text", "セーブデータを削除しますか？");
			foreach (var b in new[] { "YesButton|はい", "NoButton|いいえ" })
			{
				var button = Img(resetWin, b.Split('|')[0], typeof(ButtonSetting_OnMouse));
				Img(button, "On");
				Txt(button, "Text", b.Split('|')[1]);
			}

			// The object is inactive, so GameObject.Find, which searches active objects only,
			// cannot find it until it is activated.
			Img(canvas, "BlockImage").SetActive(false);
			Alpha(Img(canvas, "EffectFilm", typeof(EffectFilm)), 0);

			// Nesting Click under SE is what lets the path "SE/Click" resolve through
			// GameObject.Find.
			Go(Go(null, "SE"), "Click", typeof(AudioSource));
			Go(null, "Bgm", typeof(AudioSource), typeof(Bgm));
			// Main is created last, so every object it might look up already exists.
			var main = Go(null, "Main", typeof(SceneMain));
			main.GetComponent<SceneMain>()._audioMixer = Mixer;	// the mixer asset: one for the run, its volumes stay across scenes
		}

		// Canvas/SerifWindow (menu) or Canvas_Talk/SerifWindow (battle talk, with SerifWindow_Talk and its buttons)
		static void SerifWindow(GameObject parent, bool talk)
		{
			var w = Go(parent, "SerifWindow", typeof(SerifWindow));
			var chars = Go(w, "Characters");
			var c1 = Img(chars, "Character_1");
			Img(c1, "Sub");
			Img(w, "Window");
			Txt(w, "Text", "");
			Txt(w, "Name", "");
			Img(w, "NextIcon");
			// Everything below is added for the talk variant only.
			if (!talk) return;

			w.AddComponent<AudioSource>();
			// SerifWindow_Talk is added after SerifWindow and the AudioSource, and its _buttonY is
			// set as soon as AddComponent returns.
			w.AddComponent<SerifWindow_Talk>()._buttonY = -40;
			Img(c1, "SubBody");
			Img(chars, "Character_2");
			Img(w, "Character_player");
			Txt(Img(w, "SkipButton"), "Text", "スキップ");
			var buttons = Go(w, "Buttons");
			// Three question buttons, ButtonQuestion1 to ButtonQuestion3, each with an empty Text
			// child.
			for (int i = 1; i <= 3; i++) Txt(Img(buttons, "ButtonQuestion" + i), "Text", "");
			Img(buttons, "Cursor");
		}

		//------------------
		// SceneSearch: a small maze for each dungeon, seen from the camera at part (0,0)
		//------------------
		// parts (named 1, 2, 3...: x, z on the grid; a part is 4 units across): a corridor north to the boss,
		// a branch east and a dead end west and east of the start
		static readonly int[,] Parts = { { 0, 0 }, { 0, 1 }, { 0, 2 }, { 0, 3 }, { 0, 4 }, { 1, 2 }, { 2, 2 }, { 2, 3 }, { -1, 1 }, { 1, 0 } };
		// one event of each type, on a part (number as above)
		static readonly string[] EventTypes = { "Talk", "Life", "Card", "Piece", "Warp", "Boss" };
		/// <summary>
		/// These part numbers are 1-based and pair with EventTypes by position. Talk goes on part 2
		/// (0,1), Life on 9 (-1,1), Card on 8 (2,3), Piece on 7 (2,2), Warp on 10 (1,0), and Boss
		/// on 5 (0,4).
		/// </summary>
		static readonly int[] EventParts = { 2, 9, 8, 7, 10, 5 };

		static void SceneSearch()
		{
			var canvas = Go(null, "Canvas");
			Txt(Img(canvas, "Title"), "Text", "");
			var field = Img(canvas, "FieldName", typeof(DungeonFieldName));
			Txt(field, "Text", "");
			Img(field, "Piece");
			foreach (var name in new[] { "HPs", "Cards" })
			{
				var icons = Go(canvas, name, typeof(DungeonIcons));
				for (int i = 1; i <= 5; i++)
				{
					var icon = Img(icons, "Icon_" + i, typeof(DungeonIcon));
					// The five icons run along x at 40, 80, 120, 160 and 200.
					Pos(icon, 40 * i, 0);
					Img(icon, "On");
				}
			}
			var map = Img(canvas, "DungeonMap", typeof(DungeonMap));
			Go(map, "MapIcons");
			Img(map, "PositionIcon");
			var menu = Go(canvas, "MenuButtons");
			foreach (var b in new[] { "Up", "Down", "Left", "Right" }) Img(menu, b);
			Txt(Img(canvas, "BackButton"), "Text", "戻る");
			Alpha(Img(canvas, "EffectFilm", typeof(EffectFilm)), 0);
			Img(canvas, "BlockImage").SetActive(false);

			// The camera has no parent, so Pos places it in world space at height 2. The Character
			// child then sits at world (0, 1, 1.5), just ahead of it.
			var camera = Camera();
			camera.AddComponent<DungeonCamera>();
			Pos(camera, 0, 2, 0);
			var character = Go(camera, "Character");
			Pos(character, 0, -1, 1.5f);
			var image = Go(character, "Image", typeof(MeshRenderer), typeof(UvSetting), typeof(DungeonCharacter));
			image.GetComponent<Renderer>().sharedMaterial = Material("キャラクター");
			image.GetComponent<UvSetting>().lengthX = 3;	// standing, step 1, step 2

			var se = Go(null, "SE");
			Go(se, "Click", typeof(AudioSource));
			Go(se, "ItemGet", typeof(AudioSource));

			var dungeons = Go(null, "DungeonParts");
			// All the dungeons are built in every load, from dungeon 1 to Characters.
			for (int d = 1; d <= Characters; d++) Dungeon(dungeons, d);

			Go(null, "Main", typeof(SceneSearch));
		}

		/// <summary>
		/// Each part becomes an object named by its 1-based number and tagged DungeonPart, placed 4
		/// units per grid step. It gets a floor quad turned flat, and a wall on every side that has
		/// no neighbouring part.
		/// </summary>
		static void Dungeon(GameObject parent, int d)
		{
			var dungeon = Go(parent, "DungeonParts_" + d, typeof(MeshFilter), typeof(MeshRenderer), typeof(DungeonPartsDelete));
			dungeon.GetComponent<Renderer>().sharedMaterial = Wall;	// draws its parts' meshes once combined (DungeonPartsDelete, locked)
			// Mirroring flips only x. In dungeon 2, part 6 (1,2) lands at world x = -4.
			int mirror = d % 2 == 0 ? -1 : 1;	// even dungeons turn the other way
			int n = Parts.GetLength(0);
			// Neighbour tests apply the same mirror as placement does. Each test scans Parts
			// linearly, which is small here at ten entries.
			Func<int, int, bool> has = (x, z) => Enumerable.Range(0, n).Any(i => Parts[i, 0] * mirror == x && Parts[i, 1] == z);
			for (int i = 0; i < n; i++)
			{
				int x = Parts[i, 0] * mirror, z = Parts[i, 1];
				var part = Go(dungeon, (i + 1).ToString());
				part.tag = "DungeonPart";
				Pos(part, 4 * x, 0, 4 * z);
				Quad(part, "Floor", Floor).transform.eulerAngles = new Vector3(90, 0, 0);
				// Each entry is "side|dx|dz|yaw". Part 1 (0,0) gets walls S and W in odd dungeons,
				// because parts exist north (2) and east (10). In even dungeons it gets walls S
				// and E, since part 10 moves to (-1,0).
				foreach (var w in new[] { "N|0|1|0", "E|1|0|90", "S|0|-1|180", "W|-1|0|270" })
				{
					var s = w.Split('|');
					int dx = int.Parse(s[1]), dz = int.Parse(s[2]);
					if (has(x + dx, z + dz)) continue;
					var wall = Quad(part, "Wall_" + s[0], Wall);
					// The wall stands at the part's edge, half of 4 from its centre. Centred 2 up,
					// the 4 x 4 quad reaches from the floor to height 4.
					Pos(wall, 2 * dx, 2, 2 * dz);
					wall.transform.eulerAngles = new Vector3(0, int.Parse(s[3]), 0);	// the quad's face looks into the part
				}
			}

			var events = Go(dungeon, "Events");
			for (int e = 0; e < EventTypes.Length; e++)
			{
				string type = EventTypes[e];
				// Subtracting 1 turns the 1-based part number into a row of Parts.
				int p = EventParts[e] - 1;
				var obj = Go(events, (e + 1) + "_" + type, typeof(DungeonEvent));
				obj.tag = "DungeonEvent";
				// This uses the same mirrored position as the part, so the event sits at that
				// part's centre.
				Pos(obj, 4 * Parts[p, 0] * mirror, 0, 4 * Parts[p, 1]);
				var ev = obj.GetComponent<DungeonEvent>();
				ev._type = type;
				// For dungeon 3, the Card id is 43, the Piece id is 2 and the Boss id is 3. Every
				// other type gets 0.
				ev._id = type == "Card" ? 40 + d : type == "Piece" ? d - 1 : type == "Boss" ? d : 0;
				ev._text = type == "Talk" ? "壁に文字が刻まれている。「この奥に主が眠る」"
					: type == "Warp" ? "0_3_0" : string.Empty;
				var effect = Go(obj, "Effect");
				Go(effect, "Particle_A", typeof(ParticleSystem));
				Go(effect, "Particle_B", typeof(ParticleSystem));
				Pos(Go(effect, "Box", typeof(MeshRenderer)), 0, 1, 0);
				Pos(Go(effect, "Light", typeof(Light)), 0, 1, 0);
				// Light starts at intensity 1 and is raised to 8 here.
				effect.transform.Find("Light").GetComponent<Light>().intensity = 8;
				// The prefab is copied rather than used in place. Passing false to SetParent keeps
				// its local values, so the Pos that follows puts the icon 1.5 above the event.
				var icon = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/DungeonEventIcon_" + type));
				icon.name = "EventIcon";
				icon.transform.SetParent(effect.transform, false);
				Pos(icon, 0, 1.5f, 0);
			}
		}

		//------------------
		// SceneBattle: the score, the talk window and the petrification effect
		//------------------
		static void SceneBattle()
		{
			Camera();
			var canvas = Go(null, "Canvas");
			Img(Go(Go(canvas, "Battle"), "Enemy"), "Character");
			var score = Go(canvas, "Score");
			foreach (var s in new[] { "ScoreP", "ScoreE" })
			{
				var panel = Img(score, s);
				// The player's panel sits on the left at -300 and the enemy's on the right at 300.
				Pos(panel, s == "ScoreP" ? -300 : 300, 0);
				Go(panel, "ScoreCount", typeof(Text), typeof(NumberCount));
			}
			score.AddComponent<SceneBattle_Score>();	// after its counters: their Awake comes first
			Alpha(Img(canvas, "CharacterEfffectFilm", typeof(EffectFilm)), 0);
			Alpha(Img(canvas, "ClickEvent", typeof(ClickEvent)), 0);

			SerifWindow(Go(null, "Canvas_Talk"), true);

			var effects = Go(null, "Efffects");
			Go(effects, "Particle", typeof(ParticleSystem));
			var characters = Go(effects, "Characters");
			for (int i = 1; i <= Characters; i++)
			{
				var c = Go(characters, "Character_" + i);
				// Sprite makes a new placeholder with this name, not the instance Assets
				// registered.
				Go(c, "CharacterBody", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = Sprite("キャラクター_" + i + "_完全");
				Go(c, "Stone", typeof(SpriteRenderer));
				Go(c, "Tear", typeof(SpriteRenderer));
				var hits = Go(c, "HitAreas");
				// Hit areas alternate left and right while stepping down one unit at a time: area
				// 1 is at (-1, 2), area 2 at (1, 1), and area 6 at (1, -3).
				for (int h = 1; h <= 6; h++) Pos(Go(hits, "HitArea_" + h, typeof(HitArea)), h % 2 == 0 ? 1 : -1, 3 - h);
				Pos(Go(c, "Face", typeof(SpriteRenderer)), 0, 3, 0);
			}
			var effect = Go(effects, "CharacterEfffect", typeof(CharacterEfffect));
			Go(effect, "L", typeof(SpriteRenderer));
			Go(effect, "R", typeof(SpriteRenderer));
			var dokun = Go(effects, "ImitationEfffect_Dokun", typeof(ImitationEfffect_Dokun));
			foreach (var m in new[] { "Do", "Ku", "N", "!!" }) Go(dokun, "Moji_" + m, typeof(SpriteRenderer));

			// This camera is not tagged MainCamera, so Camera.main still finds the scene's Main
			// Camera. An orthographicSize of 10 doubles the view from the default 5.
			var characterCamera = Go(null, "Character_Camera", typeof(Camera), typeof(CharacterCamera));
			characterCamera.GetComponent<Camera>().orthographicSize = 10;
			Go(null, "Moji_Camera", typeof(Camera));
			var se = Go(null, "SE");
			Go(se, "Effect_Dokun", typeof(AudioSource));
			Go(se, "Effect_Pikipaki", typeof(AudioSource));

			var main = Go(null, "Main", typeof(SceneBattle_Talk), typeof(SceneBattle_Effect));
			// The array keeps the order Pi, Ki, Pa, matching the prefabs Assets registers.
			main.GetComponent<SceneBattle_Effect>()._mojiObjs = new[] { "Moji_Pi", "Moji_Ki", "Moji_Pa" }
				.Select(m => (GameObject)Resources.Load("Prefab/" + m)).ToArray();
		}

		//------------------
		// ScenePictureBook: the slice image with its nine panels
		//------------------
		static void ScenePictureBook()
		{
			Camera();
			var canvas = Go(null, "Canvas");
			Img(canvas, "Background");
			var slice = Go(canvas, "SliceImage", typeof(SliceImage));
			// The value 9 matches the nine panels built below.
			slice.GetComponent<SliceImage>().imageLength = 9;
			Img(slice, "ImageBG");
			var images = Go(slice, "Images");
			for (int i = 0; i < 9; i++)
			{
				var panel = Go(images, "Image_" + (i + 1), typeof(SliceImagePanel));
				// The panels form a 3 x 3 grid: i = 0 sits at (-200, 200), i = 4 at (0, 0), and i
				// = 8 at (200, -200).
				Pos(panel, -200 + 200 * (i % 3), 200 - 200 * (i / 3));
				Img(panel, "On");
				Img(panel, "Off");
			}
			var back = Img(slice, "BackButton", typeof(ButtonSetting_OnMouse));
			Img(back, "On");
			Txt(back, "Text", "戻る");
		}

		//------------------
		// SceneDeck: the deck's cards, face down
		//------------------
		static void SceneDeck()
		{
			Camera();
			var canvas = Go(null, "Canvas");
			Img(canvas, "Background");
			var cards = Go(canvas, "Cards");
			for (int i = 0; i < 10; i++)
			{
				var card = Img(cards, "Card_" + (i + 1), typeof(Card_SceneDeck));
				// The cards form two rows of five: card 1 is at (-400, 150) and card 10 at (400,
				// -150).
				Pos(card, -400 + 200 * (i % 5), 150 - 300 * (i / 5));
				card.transform.localScale = new Vector3(0.8f, 0.8f, 1);
			}
			Txt(Img(canvas, "BackButton"), "Text", "戻る");
		}

		//------------------
		// Assets
		//------------------
		static Material Wall, Floor;
		static Mesh QuadMesh;
		static AudioMixer Mixer;

		static void Assets()
		{
			// The same two instances go to every floor and wall quad, and to each dungeon's
			// combined renderer, so the renderers share them.
			Wall = Material("壁_1");
			Floor = Material("地面_1");
			Engine.RegisterAsset("Materials/壁_1", Wall);
			Engine.RegisterAsset("Materials/地面_1", Floor);
			QuadMesh = new Mesh { name = "Quad" };	// Unity's built-in quad: 1 x 1, facing -z
			QuadMesh.vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) };
			QuadMesh.triangles = new[] { 0, 3, 1, 3, 0, 2 };
			Engine.RegisterAsset("Quad", QuadMesh);
			Mixer = new AudioMixer { name = "AudioMixer" };	// its exposed volumes as saved in the editor: 0 dB
			// The mixer stores these values, so reading them back with GetFloat gives 0 until
			// something changes them.
			Mixer.SetFloat("BGMVolume", 0);
			Mixer.SetFloat("SEVolume", 0);

			var mapIcon = Go(null, "MapIcon", typeof(Image));
			Engine.RegisterAsset("MapIcon", mapIcon);
			// This list holds the same six types as EventTypes, so every DungeonEventIcon load in
			// Dungeon has a prefab to find.
			foreach (var type in new[] { "Card", "Life", "Piece", "Talk", "Warp", "Boss" })
			{
				var icon = Go(null, "DungeonEventIcon_" + type, typeof(SpriteRenderer));
				icon.tag = "Billboard";
				icon.GetComponent<SpriteRenderer>().sprite = Sprite("DungeonEventIcon_" + type);
				Engine.RegisterAsset("Prefab/DungeonEventIcon_" + type, icon);
			}
			foreach (var m in new[] { "Moji_Pi", "Moji_Ki", "Moji_Pa" })
			{
				var moji = Go(null, m, typeof(SpriteRenderer), typeof(ImitationEfffect));
				moji.GetComponent<SpriteRenderer>().sprite = Sprite(m);
				Engine.RegisterAsset("Prefab/" + m, moji);
			}

			Sprites("cardBack");
			Sprites("SceneTalk/主人公");	// the talk's pictures (SceneTalk files)
			for (int i = 1; i <= Characters; i++)
			{
				Sprites("card_5_" + i);	// the special card of each dungeon (Common's card table)
				Sprites("スライスイメージ_" + i);
				// A count of 9 registers nine sprites named with the suffixes _0 to _8, all under
				// this one path.
				Sprites("スライスイメージ_" + i + "_石差分", 9);
				Sprites("BattleCharaE" + i);
				Sprites("SceneTalk/キャラクター_" + i);
				Sprites("キャラクター_" + i + "_完全");
				// Stages 1 to 42 are registered for each character.
				for (int s = 1; s <= 42; s++) Sprites("キャラクター_" + i + "_石_" + s);	// up to 36 stages and 7 more at life 0
				foreach (var face in new[] { "驚", "怒", "悲" }) Sprites("キャラクター_" + i + "_表情_" + face);
			}
		}

		/// <summary>
		/// With count 1, the sprite is named after the path itself. With a larger count, each
		/// sprite's name gets its index appended, while the registered path stays the same for all
		/// of them.
		/// </summary>
		static void Sprites(string path, int count = 1)
		{
			for (int i = 0; i < count; i++) Engine.RegisterAsset(path, Sprite(count > 1 ? path + "_" + i : path));
		}

		static Sprite Sprite(string name)
		{
			// Each call makes its own blank 4 x 4 texture. The sprite covers the whole texture,
			// with its pivot at the centre.
			var texture = new Texture2D(4, 4, TextureFormat.ARGB32, false);
			texture.name = name;
			var sprite = UnityEngine.Sprite.Create(texture, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
			sprite.name = name;
			return sprite;
		}

		// a floor or wall: a 4 x 4 quad drawn with that material
		static GameObject Quad(GameObject parent, string name, Material material)
		{
			var go = Go(parent, name, typeof(MeshFilter), typeof(MeshRenderer));
			// All quads share the one QuadMesh. Scaling by 4 turns the 1 x 1 quad into a 4 x 4
			// tile, matching the part spacing.
			go.GetComponent<MeshFilter>().sharedMesh = QuadMesh;
			go.GetComponent<Renderer>().sharedMaterial = material;
			go.transform.localScale = new Vector3(4, 4, 1);
			return go;
		}

		static Material Material(string name)
		{
			// Only the name is set, so the colour keeps the material's default of white.
			var m = new Material();
			m.name = name;
			return m;
		}

		//------------------
		// Building helpers
		//------------------
		static GameObject Go(GameObject parent, string name, params Type[] components)
		{
			var go = new GameObject();
			go.name = name;
			// Passing false keeps local values, so a later Pos is relative to the parent. Without
			// a parent, the position is in world space.
			if (parent != null) go.transform.SetParent(parent.transform, false);
			// Components are added after the Transform, in the order given.
			foreach (var t in components) go.AddComponent(t);
			return go;
		}

		/// <summary>
		/// Image always comes first, so Img(map, "SearchPoint_1", typeof(SearchPoint)) adds Image
		/// and then SearchPoint.
		/// </summary>
		static GameObject Img(GameObject parent, string name, params Type[] more) =>
			Go(parent, name, new[] { typeof(Image) }.Concat(more).ToArray());

		static GameObject Txt(GameObject parent, string name, string text)
		{
			var go = Go(parent, name, typeof(Text));
			go.GetComponent<Text>().text = text;
			return go;
		}

		static GameObject Camera()
		{
			var camera = Go(null, "Main Camera", typeof(Camera));
			// The tag is what lets Camera.main find this camera.
			camera.tag = "MainCamera";
			return camera;
		}

		static void Pos(GameObject go, float x, float y, float z = 0) => go.transform.localPosition = new Vector3(x, y, z);

		static GameObject Alpha(GameObject go, float a)
		{
			// Color is a struct, so the code copies it, changes only the alpha and writes it back,
			// leaving r, g and b as they were. The object needs an Image.
			var image = go.GetComponent<Image>();
			var c = image.color;
			c.a = a;
			image.color = c;
			return go;
		}

		/// <summary>
		/// Unlike Alpha, this replaces all four channels. For example, Film becomes black at half
		/// opacity.
		/// </summary>
		static void Color(GameObject go, float r, float g, float b, float a) => go.GetComponent<Image>().color = new Color(r, g, b, a);
	}
}
