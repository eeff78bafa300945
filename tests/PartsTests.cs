/*
 * Tests single components, either alone or inside a scene. Objects are made with the host's new
 * command, fields are set with set, methods are invoked with call, and state is read with show or
 * through Engine.FindAny. Time moves by wait, and in one test by Engine.Step, so fades, falls and
 * typed text are checked at fixed points. Callbacks are counted through Count, which increments
 * the first slot of a shared one-element array. EnterDungeon marks the dungeon as visited and
 * saves before loading SceneSearch, so the name display is skipped.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// UV、破片、スクリーンキャプチャ、Test/TestHit、アニメーションとBGM、ダンジョンの部品
// メッシュ結合（MeshCombine / DungeonPartsDelete）、Card.setAlpha / actionMove、SerifWindow_Search
public class PartsTests : GameTest
{
	static GameObject Go(string path) => Engine.FindAny(path);
	static T Get<T>(string path) where T : Component => Go(path).GetComponent<T>();
	/// <summary>
	/// Uses activeInHierarchy, so a child under an inactive parent counts as off.
	/// </summary>
	static bool On(string path) => Go(path).activeInHierarchy;
	static CallableAction Count(int[] n) => new CallableAction(() => n[0]++);

	static void EnterDungeon(int id)
	{
		Run("scene SceneMain");
		Common.setCharacterID(id);
		Common.setSearchFirstFlags(id, true);	// 二度目: 名前の演出なし
		// dataSave writes the flag so that SceneSearch sees it when it loads.
		Common.dataSave();
		Run("scene SceneSearch");
	}

	[Fact]
	public void UvSettingShowsTheFrameOfTheCharacterSheetAndFlipsIt()
	{
		Common.setCharacterID(1);
		Run("scene SceneSearch");
		const string I = "\"Main Camera/Character/Image\"";
		// The sheet has three columns by default, so the x scale is 1/3 and frame 0 starts at
		// offset 0.
		Assert.Contains("mainTextureOffset=(0,0) mainTextureScale=(0.333,1)", Run("show " + I));
		// Frame 2 starts at 2/3, shown as 0.667.
		Assert.Contains("mainTextureOffset=(0.667,0)", Run("call " + I + " setTextureOffsetX 2", "show " + I));
		// 分割数を変えると開始地点も新しい分割で（上の行が y=0）
		Assert.Contains("mainTextureOffset=(0.5,0.5) mainTextureScale=(0.25,0.5)",
			Run("call " + I + " setTextureOffsetLengthX 4", "call " + I + " setTextureOffsetLengthY 2", "show " + I));
		// Reversing flips the image by setting its x scale to -1.
		Assert.Contains("=> true", Run("call " + I + " setReverseImage true", "call " + I + " checkReverseImage"));
		Assert.Equal(-1, Go("Main Camera/Character/Image").transform.localScale.x);
		Assert.Contains("=> false", Run("call " + I + " setReverseImage false", "call " + I + " checkReverseImage"));
	}

	[Fact]
	public void UVSettingFollowsItsFieldsAndKeepsTheFrameOnAnotherMaterial()
	{
		// Materials A and B sit at indexes 0 and 1.
		Run("new V MeshRenderer UVSetting");
		Get<UVSetting>("V").materials = new[] { new Material { name = "A" }, new Material { name = "B" } };
		// lengthX 4 gives a scale of 0.25, and offsetX 1 gives an offset of 1/4 = 0.25.
		Run("set V UVSetting lengthX 4", "set V UVSetting offsetX 1", "wait 0.05");
		Assert.Contains("mainTextureOffset=(0.25,0) mainTextureScale=(0.25,1)", Run("show V"));
		// Switching to material B reapplies the same offset and scale.
		Assert.Contains("sharedMaterial=\"B\" color=(1,1,1,1) mainTextureOffset=(0.25,0) mainTextureScale=(0.25,1)",
			Run("call V setMaterial 1", "wait 0.05", "show V"));
		Assert.Contains("sharedMaterial=\"B\"", Run("call V setMaterial 2", "call V setMaterial -1", "wait 0.05", "show V"));	// 範囲外は無視
	}

	[Fact]
	public void DebrisSitsOnItsGridAndOnlyAHitObjMakesItDarkenFallShrinkAndGo()
	{
		// The body is kinematic until the piece is hit, so it stays in place.
		Run("new Deb SpriteRenderer BoxCollider2D Rigidbody2D Parts PartsDeburi", "set Deb Rigidbody2D isKinematic true",
			"call Deb setSize 0.5", "call Deb setXY 2 3");
		// setXY 2 3 with size 0.5 places the piece at (2·0.5, -3·0.5) = (1, -1.5).
		Assert.Equal(new Vector3(1, -1.5f, 0), Go("Deb").transform.position);
		Assert.Equal(new Vector2(0.5f, 0.5f), Get<BoxCollider2D>("Deb").size);
		// An untagged collider at the same spot changes nothing.
		Run("new Other BoxCollider2D", "set Other Transform position 1,-1.5", "wait 0.1");
		Assert.Equal(Color.white, Get<SpriteRenderer>("Deb").color);
		Run("new Ball BoxCollider2D", "set Ball Transform tag HitObj", "set Ball Transform position 1,-1.5", "wait 0.2");
		var sprite = Get<SpriteRenderer>("Deb");
		// A hit sets red to 0.6, disables the collider and makes the body dynamic so that it
		// falls.
		Assert.True(sprite.color.r == 0.6f && !Get<BoxCollider2D>("Deb").enabled && !Get<Rigidbody2D>("Deb").isKinematic);
		Run("wait 0.2");
		Assert.InRange(sprite.color.a, 0.1f, 0.9f);
		// The alpha and the x scale shrink together.
		Assert.Equal(sprite.color.a, Go("Deb").transform.localScale.x, 3);
		Run("wait 1.9");
		// About 2.3 s after the hit the object has been destroyed.
		Assert.Null(Go("Deb"));
	}

	[Fact]
	public void ScreenCaptureRecordsNumberedPngsWhileQIsToggledAndStopsAfterTheEndFrame()
	{
		// endFlame 3 means capture stops after frame 3.
		string log = Run("new Cap ScreenCapture", "set Cap ScreenCapture directoryPath shots", "set Cap ScreenCapture endFlame 3",
			"wait 0.1");
		Assert.Empty(Directory.GetFiles("shots"));
		log += Run("key q down", "wait 0.05", "key q up", "wait 0.1");
		// File names hold the frame number after an underscore; frames 0 to 3 make four files.
		Assert.Equal(new[] { "0", "1", "2", "3" }, Directory.GetFiles("shots").Select(f => Path.GetFileNameWithoutExtension(f).Split('_')[1]).OrderBy(s => s));
		// After the full stop the capture object deactivates itself.
		Assert.True(log.Contains("キャプチャ開始") && log.Contains("キャプチャ動作の完全停止") && !On("Cap"));

		// endFlame 0 は q でまた止めるまで; start なら最初のフレームから
		log = Run("new Rec ScreenCapture", "set Rec ScreenCapture directoryPath rec", "set Rec ScreenCapture start true", "wait 0.05",
			"key q down", "wait 0.05", "key q up");
		// Starting with start set captured three frames before q stopped it.
		int n = Directory.GetFiles("rec").Length;
		Assert.Equal(3, n);
		Assert.Contains("キャプチャ停止", log);
		Run("wait 0.1");
		Assert.Equal(n, Directory.GetFiles("rec").Length);
		// The first four bytes are the PNG signature.
		Assert.True(File.ReadAllBytes("rec/ScreenCapture_0.png").Take(4).SequenceEqual(new byte[] { 0x89, 0x50, 0x4E, 0x47 }));
	}

	[Fact]
	public void TestShowsARedSquareAndTestHitFollowsTheMouse()
	{
		Run("scene SceneMain", "new T SpriteRenderer Test", "new H TestHit", "mouse 612 384", "wait 0.05");
		Sprite sprite = Get<SpriteRenderer>("T").sprite;
		Assert.True(sprite.rect.width == 100 && sprite.rect.height == 100 && sprite.texture.width == 100);
		// Reflection reads the private _pixels array of the engine's Texture2D so that every pixel
		// can be checked.
		var pixels = (Color32[])typeof(Texture2D).GetField("_pixels", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sprite.texture);
		Assert.True(pixels.Length == 10000 && pixels.All(p => p.r == 255 && p.g == 0 && p.b == 0 && p.a == 255));
		// Pointer (512, 384) maps to (0, 0) at depth 10 and each 100 pixels move 1.302 units: x
		// 612 gives 1.302, x 312 gives -2.604 and y 284 gives -1.302.
		Assert.Contains("pos=(1.302,0,10)", Run("show H"));
		Assert.Contains("pos=(-2.604,-1.302,10)", Run("mouse 312 284", "wait 0.05", "show H"));
	}

	[Fact]
	public void AnimationControlSetsTheTriggerAndCallsBackAtTheEnd()
	{
		Assert.Equal("", Run("new A Animator AnimationControl", "wait 0.05", "call A endAnimation"));	// コールバックなし
		int[] n = { 0 };
		// The callback is stored and runs only when endAnimation is called.
		Get<AnimationControl>("A").setAnimation("Attack", Count(n));
		Assert.Contains("triggers=[\"Attack\"]", Run("show A"));
		Assert.Equal(0, n[0]);
		Run("call A endAnimation");
		Assert.Equal(1, n[0]);
	}

	[Fact]
	public void BgmKeepsOneMusicSourceAcrossScenes()
	{
		Run("scene SceneMain");
		// The reference is kept so it can be compared after the scenes change.
		AudioSource bgm = Common.bgm;
		Assert.True(bgm.isPlaying);
		Run("call Main pointSelect 1", "wait 6");
		// Entering the dungeon stops the music but keeps the source alive.
		Assert.True(Go("Main").GetComponent<SceneSearch>() && bgm && !bgm.isPlaying);
		Run("scene SceneMain");
		// Returning leaves the same source in Common.bgm.
		Assert.Same(bgm, Common.bgm);
		var sources = Engine.AllObjects.Where(g => g.name == "Bgm").Select(g => g.GetComponent<AudioSource>());
		Assert.Equal(new[] { bgm }, sources);	// 後から来た Bgm は消える
	}

	[Fact]
	public void DungeonWidgetsLightIconsShowEventsAndBlackenAPoint()
	{
		// setBlackColor zeroes the color channels and keeps alpha at 0.5.
		Run("scene SceneMain", "set Canvas/Map/SearchPoint_2 Image color 1,0.5,1,0.5", "call Canvas/Map/SearchPoint_2 setBlackColor");
		Assert.Equal(new Color(0, 0, 0, 0.5f), Get<Image>("Canvas/Map/SearchPoint_2").color);

		EnterDungeon(1);
		Assert.True(On("Canvas/Cards/Icon_1") && !On("Canvas/Cards/Icon_2"));	// カードは 1 枚
		// Three icons are shown, and two iconOn calls light the first two.
		Run("call Canvas/HPs setIconLength 3", "call Canvas/HPs iconOn", "call Canvas/HPs iconOn");
		Assert.True(On("Canvas/HPs/Icon_3") && !On("Canvas/HPs/Icon_4"));
		Assert.True(On("Canvas/HPs/Icon_2/On") && !On("Canvas/HPs/Icon_3/On"));
		// After five calls getIconOnCount reports 5, even though three icons are shown.
		Assert.Contains("=> 5", Run("call Canvas/HPs iconOn", "call Canvas/HPs iconOn", "call Canvas/HPs iconOn",
			"call Canvas/HPs iconOn", "call Canvas/HPs getIconOnCount"));

		// The Effect child exists before DungeonEvent is added; an EventIcon under it is then
		// expected to show the Card sprite.
		string log = Run("new E/Effect", "new E DungeonEvent", "call E setType Card", "call E getType", "call E setActive false");
		Assert.Contains("=> \"Card\"", log);
		Assert.Equal("DungeonEventIcon_Card", Get<SpriteRenderer>("E/Effect/EventIcon").sprite.name);
		Assert.False(Go("E").activeSelf);
	}

	[Fact]
	public void FieldNameFadesInHoldsForItsDelayAndFadesOutBeforeCallingBack()
	{
		EnterDungeon(2);
		Image image = Get<Image>("Canvas/FieldName");
		Text text = Get<Text>("Canvas/FieldName/Text");
		int[] n = { 0 };
		Run("call Canvas/FieldName setDelay 1");
		Get<DungeonFieldName>("Canvas/FieldName").setText("地下一階", Count(n));
		Run("wait 0.2");
		// 0.2 s in, the background is fading in and the text is still empty.
		Assert.True(image.color.a > 0 && image.color.a < 1 && text.text == "");
		Run("wait 1.05");
		// The text appears only once the background is fully opaque.
		Assert.True(image.color.a == 1 && text.text == "地下一階");
		Run("wait 0.3");
		// During the fade-out the text is cleared first, and the callback has not run yet.
		Assert.True(image.color.a < 1 && text.text == "" && n[0] == 0);
		Run("wait 0.5");
		// The callback runs once the alpha reaches 0.
		Assert.True(image.color.a == 0 && n[0] == 1);
	}

	[Fact]
	public void MeshCombineJoinsTheChildrenMeshesInPlaceOnlyWhenUnlocked()
	{
		// Two quad children, one moved 2 along x; combining is locked by default.
		Run("new M MeshFilter MeshRenderer MeshCombine", "new M/A MeshFilter", "set M/A MeshFilter sharedMesh Quad",
			"set M/A Transform localPosition 2,0,0", "new M/B/C MeshFilter", "set M/B/C MeshFilter sharedMesh Quad",
			"set M MeshCombine material Materials/壁_1", "call M meshCombine");
		// While locked, meshCombine changes nothing.
		Assert.True(Get<MeshFilter>("M").sharedMesh == null && On("M/A"));
		// Once unlocked, the two 4-vertex quads join into one 8-vertex mesh.
		Assert.Contains("sharedMesh=\"\" vertexCount=8", Run("set M MeshCombine lock false", "call M meshCombine", "show M"));
		Assert.Equal("壁_1", Get<MeshRenderer>("M").sharedMaterial.name);
		Vector3[] v = Get<MeshFilter>("M").sharedMesh.vertices;
		// Vertices keep their placed positions: corner (2.5, 0.5, 0) comes from the moved quad and
		// (-0.5, -0.5, 0) from C.
		Assert.True(v.Any(p => p == new Vector3(2.5f, 0.5f, 0)) && v.Any(p => p == new Vector3(-0.5f, -0.5f, 0)));
		// The source children are deactivated.
		Assert.True(!On("M/A") && !On("M/B"));
	}

	[Fact]
	public void DungeonPartsDeleteCombinesThePartsMeshesAndDeletesThemButTheMazeStaysWalkable()
	{
		EnterDungeon(1);
		const string D = "DungeonParts/DungeonParts_1";
		// The first call runs while still locked.
		Run("call " + D + " meshCombine", "wait 0.05");
		Assert.True(Get<MeshFilter>(D).sharedMesh == null && Go(D + "/1/Floor"));
		// The count of part meshes leaves out the root's own filter.
		int pieces = Go(D).GetComponentsInChildren<MeshFilter>().Length - 1;
		Run("set " + D + " DungeonPartsDelete lock false", "call " + D + " meshCombine", "wait 0.05");
		Vector3[] v = Get<MeshFilter>(D).sharedMesh.vertices;
		// The combined mesh has four vertices for each part mesh.
		Assert.Equal(4 * pieces, v.Length);
		Assert.True(v.Any(p => p == new Vector3(-2, 4, -2)) && v.Any(p => p == new Vector3(2, 0, 6)));	// 部品1の西の壁、部品2の床
		// Only the root's filter remains.
		Assert.Single(Go(D).GetComponentsInChildren<MeshFilter>());
		// Part objects and event effects are kept.
		Assert.True(Go(D + "/1") && Go(D + "/Events/1_Talk/Effect/Box"));
		// A step north still ends at z 4, so walking works after the meshes are deleted.
		Run("key UpArrow down", "wait 0.5", "key UpArrow up", "wait 1");
		Assert.Equal(new Vector3(0, 2, 4), Go("Main Camera").transform.position);
	}

	[Fact]
	public void CardSetAlphaSetsTheImageAlpha()
	{
		Assert.Contains("color=(1,1,1,0.4)", Run("new C Image Card", "call C setAlpha 0.4", "show C"));
	}

	[Fact]
	public void CardActionMoveMovesAfterItsDelayThenCallsBack()
	{
		int[] n = { 0 };
		Run("new C Image Card");
		Get<Card>("C").actionMove(100, 50, 1, 0.5f, Count(n));
		Run("wait 0.4");
		// At 0.4 s the card has not moved.
		Assert.Equal(Vector3.zero, Go("C").transform.position);
		Run("wait 1.2");
		// By 1.6 s the card is at (100, 50) and the callback has run once.
		Assert.True(Go("C").transform.position == new Vector3(100, 50, 0) && n[0] == 1);
	}

	[Fact]
	public void SerifWindowSearchShowsItsTextLetterByLetterInItsOwnTextThenCallsBack()
	{
		Run("new W/Characters/Character_1 Image", "new W/Window Image", "new W/Text Text", "new W/Name Text", "new Other Text",
			"new W SerifWindow SerifWindow_Search", "wait 0.05");
		// The window is pointed at another Text, yet the search window types into its own W/Text
		// and leaves Other empty.
		Get<SerifWindow>("W").setTextObj(Get<Text>("Other"));
		int[] n = { 0 };
		Get<SerifWindow_Search>("W").setTextAnimation("はじめまして", 1, "", Count(n));
		Run("wait 0.45");
		string part = Get<Text>("W/Text").text;
		// 0.45 s in, only part of the six characters is shown and the callback has not run.
		Assert.True(part.Length > 0 && part.Length < 6 && n[0] == 0);
		Run("wait 0.3");
		Assert.Equal("はじめまして", Get<Text>("W/Text").text);
		// When typing ends the callback runs and the window's alpha is 0.9.
		Assert.True(Get<Text>("Other").text == "" && n[0] == 1 && Get<Image>("W/Window").color.a == 0.9f);
	}

	[Fact]
	public void SerifWindowWithoutANameSwaysItsSpeakerThenHides()
	{
		Run("new V/Characters/Character_1 Image", "new V/Characters/Character_2 Image", "new V/Window Image", "new V/Text Text",
			"new V SerifWindow SerifWindow_Search", "wait 0.05");
		// Speaker 2 talks with the sway effect and there is no name object.
		Get<SerifWindow_Search>("V").setTextAnimation("はい", 2, "sway", null);
		float[] x = new float[2];
		for (int i = 0; i < 60; i++)
		{
			// One frame per step, keeping the largest absolute x seen for each character.
			Engine.Step();
			for (int c = 0; c < 2; c++) x[c] = System.Math.Max(x[c], System.Math.Abs(Go("V/Characters/Character_" + (c + 1)).transform.position.x));
		}
		Assert.True(x[0] == 0 && x[1] > 0);	// 揺れるのは発言者 2 だけ
		Assert.Equal("はい", Get<Text>("V/Text").text);
		Get<SerifWindow_Search>("V").setWindowVisibleAnimation(false, null);
		Run("wait 0.5");
		// Hiding clears the text and fades the window to alpha 0.
		Assert.True(Get<Text>("V/Text").text == "" && Get<Image>("V/Window").color.a == 0);
	}
}
