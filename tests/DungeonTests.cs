/*
 * Plays the dungeon scene through the host's command interface and checks what the player would
 * see. A test enters from the main menu, holds keys or presses on-screen buttons, and waits a set
 * number of seconds. It then reads objects through Engine.FindAny. Small helpers return the camera
 * position and yaw, the field-name text, the fade film's alpha and the character's walk frame. Map
 * turns the map icons into a table from position to color. To check saved state, a test writes
 * through Common, calls dataSave, drops DataSave's memory and enters again, so that visit sees
 * only the file.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// ダンジョン（SceneSearch）をホストのシーンで：入場、移動、マップ、イベント、退場のセーブと再入場
public class DungeonTests : GameTest
{
	/// <summary>
	/// The dungeon id is appended to this prefix to get that dungeon's part root.
	/// </summary>
	const string Parts = "DungeonParts/DungeonParts_";
	/// <summary>
	/// UI roots that stay hidden while a first visit shows the dungeon name and appear once play
	/// starts.
	/// </summary>
	static readonly string[] Screen = { "Title", "DungeonMap", "HPs", "Cards", "MenuButtons", "BackButton" };

	static GameObject Go(string path) => Engine.FindAny(path);
	static bool On(string path) => Go(path).activeSelf;
	static Vector3 Cam() => Go("Main Camera").transform.position;
	static float CamY() => Go("Main Camera").transform.eulerAngles.y;
	static string Field() => Go("Canvas/FieldName/Text").GetComponent<Text>().text;
	static float Film() => Go("Canvas/EffectFilm").GetComponent<Image>().color.a;
	/// <summary>
	/// Horizontal offset into the character sheet, which is split into three frames: 0 is the
	/// standing pose, and 1/3 and 2/3 are walk frames.
	/// </summary>
	static float Frame() => Go("Main Camera/Character/Image").GetComponent<Renderer>().sharedMaterial.mainTextureOffset.x;

	// ゲームと同じ入り方：メニューでダンジョンを選ぶ
	static string Enter(int id, string wait = "wait 6") => Run("scene SceneMain", "call Main pointSelect " + id, wait);

	// 画面のボタンを押して離し、動き終わるまで待つ
	static void Press(params string[] buttons)
	{
		// The button is held 0.1 s and the move or turn gets 1 s to finish; any host output
		// containing "error" fails the test.
		foreach (string b in buttons) Assert.DoesNotContain("error", Run("call Main buttonDown " + b, "wait 0.1", "call Main buttonUp", "wait 1"));
	}

	// マップのアイコン：マップ上の位置 "x z" → 色
	static Dictionary<string, Color> Map()
	{
		var map = new Dictionary<string, Color>();
		// Each key is the icon's local x and y joined by a space, for example "0 1"; two icons at
		// the same position would make Add throw.
		foreach (Transform t in Go("Canvas/DungeonMap/MapIcons").transform)
			map.Add(t.localPosition.x + " " + t.localPosition.y, t.GetComponent<Image>().color);
		return map;
	}

	static void AssertMap(Dictionary<string, Color> map, string walked, string seen)
	{
		// The icon positions must be exactly the walked ones plus the seen ones; walked icons are
		// opaque white and seen icons have alpha 0.5.
		Assert.Equal(walked.Split(',').Concat(seen.Split(',')).OrderBy(k => k), map.Keys.OrderBy(k => k));
		foreach (string k in walked.Split(',')) Assert.Equal(new Color(1, 1, 1, 1), map[k]);
		foreach (string k in seen.Split(',')) Assert.Equal(0.5f, map[k].a);
	}

	[Fact]
	public void FirstEntryShowsTheNameThenTheScreenLaterEntryAtOnceWithTakenEventsGone()
	{
		// Two seconds is shorter than the name display, so the play UI is still hidden during the
		// checks that follow.
		Enter(4, "wait 2");
		Assert.Equal("ダンジョン4", Field());
		// Only dungeon 4's part root is active.
		for (int d = 1; d <= 5; d++) Assert.Equal(d == 4, On(Parts + d));
		Assert.Equal(new Color(1, 0.8f, 0.7f, 1), Go(Parts + "4/1/Wall_S").GetComponent<Renderer>().sharedMaterial.color);
		Assert.Equal(new Color(1, 0.8f, 0.7f, 1), Go(Parts + "4/1/Floor").GetComponent<Renderer>().sharedMaterial.color);
		foreach (Transform wall in Go(Parts + "4/1").transform)	// 四角形の表 (-Z) は部品の内側を向く
		{
			// The expression below is the dot product of the wall's offset from the part center
			// with its front normal (local -Z turned by yaw y); a negative value means the front
			// faces back toward the center.
			double y = wall.eulerAngles.y * System.Math.PI / 180;
			if (wall.name.StartsWith("Wall_")) Assert.True(-wall.localPosition.x * System.Math.Sin(y) - wall.localPosition.z * System.Math.Cos(y) < 0, wall.name);
		}
		foreach (string ui in Screen) Assert.False(On("Canvas/" + ui));

		// After 5.5 s in all, the name display is over and the play screen is shown.
		Run("wait 3.5");
		foreach (string ui in Screen) Assert.True(On("Canvas/" + ui));
		Assert.Equal("ダンジョン4", Go("Canvas/Title/Text").GetComponent<Text>().text);
		Assert.Equal("", Field());
		Assert.True(On("Canvas/Cards/Icon_1") && !On("Canvas/Cards/Icon_2"));	// カードは1枚のダンジョン

		// 前に Life(2) と Card(3) を取ったセーブデータで、もう一度入る
		Common.loadSaveGetDungeonEventFlags(4);
		// Flag indexes 1 and 2 hide events 2_Life and 3_Card, so event number n uses flag index n
		// - 1.
		Common.setSaveGetDungeonEventFlags(1, true);
		Common.setSaveGetDungeonEventFlags(2, true);
		Common.saveSaveGetDungeonEventFlags(4);
		Common.dataSave();
		// Dropping memory makes the next visit read only the file.
		DataSave.deleteSaveData();
		// The dungeon has been visited before, so the name display is skipped and one second is
		// enough for the screen.
		Enter(4, "wait 1");
		Assert.Equal("ダンジョン4", Go("Canvas/Title/Text").GetComponent<Text>().text);
		foreach (string ui in Screen) Assert.True(On("Canvas/" + ui));
		Assert.Equal("", Field());
		Assert.False(On(Parts + "4/Events/2_Life") || On(Parts + "4/Events/3_Card"));
		Assert.True(On(Parts + "4/Events/1_Talk") && On(Parts + "4/Events/5_Warp"));
		// The Life was already taken, so the first HP icon is lit.
		Assert.True(On("Canvas/HPs/Icon_1/On") && !On("Canvas/HPs/Icon_2/On"));
		Assert.True(On("Canvas/Cards/Icon_1/On"));
	}

	[Fact]
	public void ArrowsMoveAStepAlongOpenPartsTurnWithBillboardsAndWalkFramesSpaceFaster()
	{
		Enter(1);
		Run("key DownArrow down", "wait 1", "key DownArrow up", "wait 0.2");	// 後ろは壁
		// The camera stays on the start cell at eye height 2.
		Assert.Equal(new Vector3(0, 2, 0), Cam());
		Run("key UpArrow down", "wait 0.3");
		// After 0.3 s the camera is partway to the next cell, which is 4 units north.
		Assert.InRange(Cam().z, 1, 2);
		// The walk frame is 1/3 at 0.3 s and 2/3 at 0.7 s, checked to three decimals.
		Assert.Equal(1 / 3f, Frame(), 3);
		Run("wait 0.4");
		Assert.Equal(2 / 3f, Frame(), 3);
		Run("key UpArrow up", "wait 3");	// (0,1) で会話イベント
		// The step that was under way when the key was released finishes at z 4.
		Assert.Equal(new Vector3(0, 2, 4), Cam());

		// 押している間は1歩4ずつ進み、離すとその歩で止まる
		Run("key UpArrow down", "wait 1", "key UpArrow up", "wait 0.8");
		// A one-second hold plus the finish after release covers two more cells, from z 4 to z 12.
		Assert.Equal(new Vector3(0, 2, 12), Cam());
		Run("wait 1");
		Assert.Equal(new Vector3(0, 2, 12), Cam());
		Assert.Equal(0, Frame());	// 立ちポーズ

		// 左を向く間、Billboard も一緒に回る
		GameObject icon = Go(Parts + "1/Events/6_Boss/Effect/EventIcon");
		Run("key LeftArrow down", "wait 0.3");
		// A yaw between 300 and 330 shows the left turn moving from 0 down toward 270.
		Assert.InRange(CamY(), 300, 330);
		// The event icon's billboard copies the camera's yaw during the turn.
		Assert.Equal(CamY(), icon.transform.eulerAngles.y, 3);
		Run("key LeftArrow up", "wait 1");
		Assert.Equal(270, CamY());
		Assert.Equal(270, icon.transform.eulerAngles.y);
		Press("Up");	// 西は壁
		Assert.Equal(new Vector3(0, 2, 12), Cam());
		Press("Right");
		Assert.Equal(0, CamY());
		// Down steps backward, from z 12 to z 8, while still facing north.
		Press("Down");
		Assert.Equal(new Vector3(0, 2, 8), Cam());

		// Space を押している間は速く進み、速く回る
		Run("key DownArrow down", "wait 0.2");
		// slow is the distance covered in 0.2 s at normal speed.
		float slow = 8 - Cam().z;
		Run("key DownArrow up", "wait 1", "key Space down", "key RightArrow down", "wait 0.2");
		// With Space held, 0.2 s of turning already reaches 50 to 70 degrees.
		Assert.InRange(CamY(), 50, 70);
		Run("key RightArrow up", "wait 0.5", "key DownArrow down", "wait 0.2");
		Assert.InRange(slow, 0.8f, 1.1f);
		// Facing east, 0.2 s of walking backward with Space covers 2.4 to 3.1 units, against 0.8
		// to 1.1 for slow.
		Assert.InRange(-Cam().x, 2.4f, 3.1f);	// 東向きで後ろ（西）へ
		Run("key DownArrow up", "key Space up", "wait 1");
		// The first backward step ended at z 4, and the second one, facing east, ended one cell
		// west at x -4.
		Assert.Equal(new Vector3(-4, 2, 4), Cam());
	}

	[Fact]
	public void MapMarksThePositionHalfShowsTheNextPartsAndWalkedBecomeWhole()
	{
		Enter(2);	// 偶数のダンジョンは左右が逆
		// Only the start cell is walked; the open cells next to it are shown at half alpha.
		AssertMap(Map(), "0 0", "0 1,-1 0");
		Assert.Equal(new Vector3(0, 0, 0), Go("Canvas/DungeonMap/PositionIcon").transform.localPosition);
		Press("Up");
		// After one step north, "0 1" becomes whole and its own neighbours "0 2" and "1 1" appear
		// at half alpha.
		AssertMap(Map(), "0 0,0 1", "-1 0,0 2,1 1");
		// The position marker's local position is the current cell's map coordinate.
		Assert.Equal(new Vector3(0, 1, 0), Go("Canvas/DungeonMap/PositionIcon").transform.localPosition);
	}

	[Fact]
	public void CardLifePieceAndTalkShowTheirMessageLightTheIconAndAreGone()
	{
		const string E = Parts + "1/Events/";
		Enter(1);
		Press("Up");
		Assert.False(On(E + "1_Talk/Effect/EventIcon") || On(E + "1_Talk/Effect/Box"));	// 終わりの演出：光が消えていく
		// An intensity strictly between 0.01 and 7.99 means the light is partway through fading.
		Assert.InRange(Go(E + "1_Talk/Effect/Light").GetComponent<Light>().intensity, 0.01f, 7.99f);
		Run("wait 0.3");
		Assert.Equal("壁に文字が刻まれている。「この奥に主が眠る」", Field());
		// The menu buttons stay hidden while a message is shown.
		Assert.False(On("Canvas/MenuButtons"));
		Run("wait 2");
		// Once the message is over, the taken event object is destroyed, so FindAny returns null.
		Assert.Null(Go(E + "1_Talk"));
		Assert.True(On("Canvas/MenuButtons"));

		Press("Left", "Up");
		// Taking the Life lights one HP icon.
		Assert.True(On("Canvas/HPs/Icon_1/On") && !On("Canvas/HPs/Icon_2/On"));
		Run("wait 0.3");
		Assert.Equal("ライフ(+1000)をゲットしました！", Field());
		Run("wait 2");

		Press("Right", "Right", "Up");	// 取った会話の場所ではもう何も起きない
		Run("wait 0.3");
		Assert.Equal("", Field());
		// This route goes from the Life cell to the piece.
		Press("Left", "Up", "Right", "Up", "Up");
		Run("wait 0.3");
		Assert.Equal("画像のピース1をゲットしました！", Field());
		Assert.True(On("Canvas/FieldName/Piece"));
		// The piece image shown is the first slice of dungeon 1.
		Assert.Equal("スライスイメージ_1_石差分_0", Go("Canvas/FieldName/Piece").GetComponent<Image>().sprite.name);
		// Piece index 0 is flagged as taken in Common at once.
		Assert.True(Common.getSaveGetSliceImageFlags(0));
		Run("wait 2");

		Press("Left", "Up");
		Assert.True(On("Canvas/Cards/Icon_1/On"));
		Run("wait 0.3");
		Assert.Equal("カード[スペシャルカード1]をゲットしました！", Field());
		Run("wait 2");
		// Only the warp and the boss are left under Events, in that order.
		Assert.Equal(new[] { "5_Warp", "6_Boss" }, Go(E.TrimEnd('/')).transform.Cast<Transform>().Select(t => t.name));
		// dataSave writes the card release, so flag 0 is set for dungeon 1's card.
		Common.dataSave();
		Assert.Equal(new[] { true, false, false, false, false }, DataSave.getData_BoolArray("cardReleaseFlags"));
	}

	[Fact]
	public void WarpFadesAndMovesToItsTargetBossMarksTheMapAndGoesToBattle()
	{
		Enter(3);
		Press("Right", "Up");
		Assert.True(Film() > 0.3f);	// 暗転中
		Run("wait 1");
		// The warp target is (0,3) facing north, which puts the camera at z 12 with yaw 0.
		Assert.Equal(new Vector3(0, 2, 12), Cam());	// 「0_3_0」：(0,3) で北向き
		Assert.Equal(0, CamY());
		Assert.Equal(0, Film());
		// The warp stays after use.
		Assert.True(On(Parts + "3/Events/5_Warp"));

		// The output is kept so that an error while meeting the boss fails the test.
		string output = Run("call Main buttonDown Up", "wait 0.1", "call Main buttonUp", "wait 0.8");
		// As soon as the boss is met, its cell "0 4" is marked opaque red.
		Assert.Equal(new Color(1, 0, 0, 1), Map()["0 4"]);
		Assert.True(On("Canvas/BlockImage"));
		// The talk id for the battle is 3, the id of this dungeon.
		Assert.Equal(3, Common.getSceneTalkID());
		Assert.DoesNotContain("error", output);
		// The scene changes to SceneBattle 0.6 s later, 1.4 s after the press.
		Assert.StartsWith("scene: SceneBattle", Run("wait 0.6"));

		// ボスは取ったことにならず、マップの印は残る
		Enter(3, "wait 1");
		// On the next visit the boss is still there.
		Assert.True(On(Parts + "3/Events/6_Boss"));
		Assert.Equal(new Color(1, 0, 0, 1), Map()["0 4"]);
		// "0 3", where the warp landed, reads back at half alpha.
		Assert.Equal(0.5f, Map()["0 3"].a);
	}

	[Fact]
	public void LeavingSavesEventsAndMapAndEnteringAgainRestoresThem()
	{
		const string E = Parts + "2/Events/";
		Enter(2);
		// The first step north reaches the talk event, and the wait lets its message end.
		Press("Up");
		Run("wait 2.5");
		Press("Right", "Up");	// ダンジョン2 の Life は東
		Run("wait 2.5");
		// Going back to the menu saves the dungeon's events and map.
		string output = Run("call Main buttonBackScene", "wait 1");
		Assert.Contains("scene: SceneMain", output);

		// 次の起動：セーブファイルだけから
		DataSave.deleteSaveData();
		// The dungeon has been visited before, so the screen is up after one second.
		Enter(2, "wait 1");
		Assert.True(On("Canvas/MenuButtons"));
		Assert.Equal("", Field());
		// Talk and Life were taken and stay gone; Card and Piece were never reached.
		Assert.False(On(E + "1_Talk") || On(E + "2_Life"));
		Assert.True(On(E + "3_Card") && On(E + "4_Piece"));
		Assert.True(On("Canvas/HPs/Icon_1/On") && !On("Canvas/HPs/Icon_2/On"));
		Assert.False(On("Canvas/Cards/Icon_1/On"));
		// Walked cells "0 0", "0 1" and "1 1" come back whole, and their neighbours "-1 0" and "0
		// 2" come back at half alpha.
		AssertMap(Map(), "0 0,0 1,1 1", "-1 0,0 2");
	}
}
