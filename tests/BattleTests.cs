/*
 * Drives the battle scene through host commands ("scene", "wait", "call", "show") and checks the
 * text the host prints back: the talk window's typing and choices, the score panels, the
 * petrification effect and the character camera. Each test loads SceneBattle, starts an effect on
 * a script with a callback built by Func, then lets time pass with "wait" and reads the shown
 * state and the callback count. The waits between checks set how far the scene's timed effects
 * have run, so the assertions depend on their lengths.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// SceneBattle の会話・スコア・石化演出（ホストの SceneBattle で、コールバックはテストから渡す）
public class BattleTests : GameTest
{
	/// <summary>
	/// Number of times a callback from Func has run; it starts at 0 in each test, and the loop in
	/// EveryBossTalkFilePlaysToItsEnd resets it for each talk.
	/// </summary>
	private int _called;
	/// <summary>
	/// Each call makes a new callback that only increments _called, so a test can count how many
	/// effects have finished.
	/// </summary>
	private CallableAction Func() => new CallableAction(() => _called++);

	private const string Win = "Canvas_Talk/SerifWindow";
	private const string Chara = "Efffects/Characters/Character_1/";

	/// <summary>
	/// Reloads SceneBattle, then takes component T from the object at path ("Main" unless given).
	/// </summary>
	private static T Battle<T>(string path = "Main") where T : Component
	{
		Run("scene SceneBattle");
		return Engine.FindAny(path).GetComponent<T>();
	}

	/// <summary>
	/// Active looks for "active=true" in the show output; Text shows the Text child of the given
	/// path.
	/// </summary>
	private static bool Active(string path) => Run("show " + path).Contains("active=true");
	private static string Text(string path) => Run("show " + path + "/Text");

	[Fact]
	public void TalkTypesLinesWithTheNameShowsTheQuestionAndClosesWithTheCallBack()
	{
		Common.setSceneTalkID(1);
		Battle<SceneBattle_Talk>().startTalkEffect(Func());
		// Half a second in, the name has started typing but the question has not, and no choice
		// button is shown yet.
		Run("wait 0.5");
		string typing = Text(Win);
		Assert.Contains("text=\"ダンジョン1", typing);
		Assert.DoesNotContain("つもり？", typing);
		Assert.False(Active(Win + "/Buttons/ButtonQuestion1"));

		// クリックで行を最後まで表示し、選択肢を出す
		Run("call " + Win + " serifWindowClick");
		Assert.Contains("text=\"ダンジョン1の主\\n\\nよく来たわね。わたしと戦うつもり？\"", Text(Win));
		Assert.Contains("text=\"戦う\"", Text(Win + "/Buttons/ButtonQuestion1"));
		Assert.Contains("text=\"戦わない\"", Text(Win + "/Buttons/ButtonQuestion2"));
		Assert.False(Active(Win + "/Buttons/ButtonQuestion3"));
		Assert.True(Active(Win + "/Buttons/Cursor"));

		// 選択肢が出ている間は会話のクリックでは進まない。カーソルは選んだボタンの高さへ
		Run("call " + Win + " serifWindowClick", "wait 1", "call " + Win + " buttonEnter 2");
		Assert.Contains("つもり？", Text(Win));
		Assert.Contains("pos=(0,-80,0)", Run("show " + Win + "/Buttons/Cursor"));

		Run("call " + Win + " buttonClick", "wait 1");
		Assert.Contains("text=\"ダンジョン1の主\\n\\nここまで来て帰れると思わないで。\"", Text(Win));
		Assert.False(Active(Win + "/Buttons/ButtonQuestion1"));
		Assert.False(Active(Win + "/Buttons/Cursor"));

		// 最後の行の次で窓を閉じてコールバック
		Run("call " + Win + " serifWindowClick", "wait 0.2");
		Assert.True(Active("Canvas_Talk"));
		Assert.Equal(0, _called);
		Run("wait 0.3");
		Assert.False(Active("Canvas_Talk"));
		Assert.Equal(1, _called);
	}

	[Fact]
	public void TheFirstChoiceLeadsToItsOwnLineAndSkipClosesAtOnce()
	{
		Common.setSceneTalkID(1);
		Battle<SceneBattle_Talk>().startTalkEffect(Func());
		// After one second the choices are up; entering button 1 and clicking picks the first
		// answer.
		Run("wait 1", "call " + Win + " buttonEnter 1", "call " + Win + " buttonClick", "wait 1");
		Assert.Contains("text=\"ダンジョン1の主\\n\\nいい度胸ね。相手をしてあげる。\"", Text(Win));

		// スキップ: 会話の途中でも閉じてコールバック
		Run("call " + Win + " skipFunc", "wait 0.5");
		Assert.False(Active("Canvas_Talk"));
		Assert.Equal(1, _called);

		// もう一度始めれば最初の行から
		Engine.FindAny("Main").GetComponent<SceneBattle_Talk>().endTalkEffect(Func());
		Run("wait 1");
		Assert.True(Active("Canvas_Talk"));
		Assert.Contains("text=\"ダンジョン1の主\\n\\nそんな……わたしが負けるなんて。\"", Text(Win));
	}

	[Fact]
	public void EveryBossTalkFilePlaysToItsEnd()
	{
		// Five talk ids, each played as a start talk (mode 1) and an end talk (mode 2); the scene
		// is reloaded for every pass.
		for (int id = 1; id <= 5; id++)
			for (int mode = 1; mode <= 2; mode++)
			{
				Common.setSceneTalkID(id);
				_called = 0;
				var talk = Battle<SceneBattle_Talk>();
				if (mode == 1) talk.startTalkEffect(Func()); else talk.endTalkEffect(Func());
				var lines = new System.Collections.Generic.List<string>();
				// At most six steps: each one answers a shown choice with buttonClick or else
				// clicks the window, and the loop ends when the callback runs or the canvas
				// closes.
				for (int i = 0; i < 6 && _called == 0; i++)
				{
					Run("wait 1");
					if (!Active("Canvas_Talk")) break;
					string text = Text(Win);
					Assert.Matches("text=\"(ダンジョン" + id + "の主|主人公)\\\\n\\\\n[^\"]+\"", text);	// 話し手の名前と台詞
					lines.Add(text);
					Run("call " + Win + (Active(Win + "/Buttons/ButtonQuestion1") ? " buttonClick" : " serifWindowClick"), "wait 0.5");
				}
				Assert.Equal(1, _called);
				// Each talk must have shown two or three different lines.
				Assert.InRange(lines.Distinct().Count(), 2, 3);
				Assert.Contains("sprite=SceneTalk/キャラクター_" + id, Run("show " + Win + "/Characters/Character_1"));	// 話し手の絵
			}
	}

	[Fact]
	public void ScoreOpensCountsUpClosesAndCallsBack()
	{
		var score = Battle<SceneBattle_Score>("Canvas/Score");
		// initScore prints nothing, even before either panel has been opened.
		Assert.Equal("", Run("call Canvas/Score initScore"));	// 一度も開いていない数字でも
		score.scorePlayerEffect(1200, Func());
		Run("wait 0.1");
		// After 0.1 s the panel's y scale is 0.5, halfway open, and the count is still hidden.
		Assert.Contains("scale=(1,0.5,1)", Run("show Canvas/Score/ScoreP"));	// パネルが開いていく
		Assert.False(Active("Canvas/Score/ScoreP/ScoreCount"));
		Run("wait 0.6");
		// At 0.7 s the count shows neither the start nor the final value, and the callback has not
		// run.
		string counting = Run("show Canvas/Score/ScoreP/ScoreCount");
		Assert.DoesNotContain("text=\"1200\"", counting);
		Assert.DoesNotContain("text=\"0000\"", counting);
		Assert.Equal(0, _called);
		Run("wait 0.7");
		Assert.Contains("text=\"1200\"", Run("show Canvas/Score/ScoreP/ScoreCount"));
		Assert.Equal(1, _called);

		score.scoreEnemyEffect(800, Func());
		Run("wait 1.5");
		// The enemy score is shown with four digits: 800 becomes "0800".
		Assert.Contains("text=\"0800\"", Run("show Canvas/Score/ScoreE/ScoreCount"));
		Assert.Equal(2, _called);

		score.scoreEndEffect(Func());
		Run("wait 0.5");
		Assert.Equal(3, _called);
		Assert.Contains("scale=(1,0,1)", Run("show Canvas/Score/ScoreP"));
		Assert.Contains("scale=(1,0,1)", Run("show Canvas/Score/ScoreE"));
		Assert.False(Active("Canvas/Score/ScoreE/ScoreCount"));

		// initScore で両方 0 に戻り、次は 0 から数える
		Run("call Canvas/Score initScore");
		Assert.Contains("text=\"0\"", Run("show Canvas/Score/ScoreE/ScoreCount"));
		score.scoreEnemyEffect(100, Func());
		Run("wait 0.3");
		// After initScore the count starts again from 0, so 0.3 s in the text still begins with
		// "00".
		Assert.Contains("text=\"00", Run("show Canvas/Score/ScoreE/ScoreCount"));	// 800 からではなく 0 から
	}

	[Fact]
	public void PetrificationPlaysDokunStonesAndPutsEverythingAway()
	{
		Common.setCharacterID(1);
		Battle<SceneBattle_Effect>().startEffect(50, Func());
		Assert.True(Active("Character_Camera") && Active("Canvas/ClickEvent") && Active("Canvas/CharacterEfffectFilm"));
		Run("wait 2.6");
		Assert.True(Active("Efffects/ImitationEfffect_Dokun/Moji_Do") && Active("Efffects/CharacterEfffect/L") && Active("Moji_Camera"));
		Assert.False(Active(Chara + "Stone"));
		Run("wait 2");
		Assert.False(Active("Efffects/CharacterEfffect"));
		Assert.Contains(Engine.AllObjects, g => g.name.StartsWith("Moji_") && g.name.EndsWith("(Clone)"));
		Assert.Contains("isPlaying=true", Run("show Efffects/Particle"));
		Run("wait 6");
		// 50% 失ったので 36 段階の半分 (0..17)
		Assert.Contains("sprite=キャラクター_1_石_17 ", Run("show " + Chara + "Stone"));
		Assert.Contains("sprite=キャラクター_1_表情_怒", Run("show " + Chara + "Face"));
		Assert.Equal(0, _called);
		Run("wait 10");
		Assert.Equal(1, _called);
		foreach (var path in new[] { "Character_Camera", "Moji_Camera", "Canvas/CharacterEfffectFilm", "Canvas/ClickEvent" })
			Assert.False(Active(path), path);
		Assert.Contains("isPlaying=false", Run("show Efffects/Particle"));
		Assert.True(Active(Chara + "CharacterBody"));
	}

	[Fact]
	public void CharacterCameraTimedMovesAddToOrReplaceItsPosition()
	{
		var camera = Battle<CharacterCamera>("Character_Camera");
		camera.gameObject.SetActive(true);	// 石化演出と同じく、表示してから動かす
		// Placed at (1,1,1), then moved by (1,0,0) over 0.1 s, so after 0.2 s it is at (2,1,1).
		camera.setPosition(1, 1, 1);
		camera.setAddPosition(1, 0, 0, 0.1f);
		Run("wait 0.2");
		Assert.Equal(new Vector3(2, 1, 1), camera.transform.position);
		camera.setPosition(0, 3, 0, 0.1f);
		Run("wait 0.2");
		// With no time given the move is applied at once: (0,3,0) plus (1,0,0) is (1,3,0).
		camera.setAddPosition(1, 0, 0);
		Assert.Equal(new Vector3(1, 3, 0), camera.transform.position);
	}

	[Fact]
	public void StonesFollowLifeLostAndLifeZeroBreaksTheBody()
	{
		Common.setCharacterID(2);
		var effect = Battle<SceneBattle_Effect>();
		// A life of 100 has lost nothing, so the callback runs at once and the camera stays
		// hidden.
		effect.startEffect(100, Func());	// 失っていない: すぐに呼ぶ
		Assert.Equal(1, _called);
		Assert.False(Active("Character_Camera"));

		effect.startEffect(70, Func());
		Run("wait 20");
		Assert.Equal(2, _called);
		// Losing 30%: 30% of 36 is 10.8, shown as ten stages, 0..9.
		Assert.Contains("sprite=キャラクター_2_石_9 ", Run("show Efffects/Characters/Character_2/Stone"));	// 30% 失って 36 段階の 10 (0..9)
		effect.startEffect(70, Func());	// 前と同じライフ: 増える段階がないのですぐに呼ぶ
		Assert.Equal(3, _called);

		// ライフ 0: 残り 26 段階で 35 まで、そのあと最後の 7 段階と体が消える
		effect.startEffect(0, Func());
		Run("wait 13");
		Assert.Contains("sprite=キャラクター_2_石_35 ", Run("show Efffects/Characters/Character_2/Stone"));
		Assert.True(Active("Efffects/Characters/Character_2/CharacterBody"));
		Run("wait 10");
		Assert.Contains("sprite=キャラクター_2_石_42 ", Run("show Efffects/Characters/Character_2/Stone"));
		Assert.Contains("sprite=キャラクター_2_表情_悲", Run("show Efffects/Characters/Character_2/Face"));
		Assert.False(Active("Efffects/Characters/Character_2/CharacterBody"));
		Assert.False(Active("Efffects/Characters/Character_2/Face"));
		Assert.False(Active("Character_Camera"));
		Assert.Equal(4, _called);
	}

	[Fact]
	public void ClickSkipsTheOpeningThenTheEnd()
	{
		Common.setCharacterID(1);
		Battle<SceneBattle_Effect>().startEffect(50, Func());
		// A click at 0.5 s skips the opening: the camera is back at the origin and the stones
		// start.
		Run("wait 0.5", "call Canvas/ClickEvent onClick");
		// 導入を飛ばして、すぐに石化が始まる
		Assert.Contains("pos=(0,0,0)", Run("show Character_Camera"));
		Assert.False(Active("Canvas/ClickEvent"));
		Assert.False(Active("Efffects/CharacterEfffect"));
		Assert.True(Active(Chara + "Stone"));
		Run("wait 7");
		Assert.Contains("石_17 ", Run("show " + Chara + "Stone"));
		// Once the stones are done the click catcher is shown again; clicking it ends the effect
		// and runs the callback once.
		Assert.True(Active("Canvas/ClickEvent"));
		Assert.Equal(0, _called);

		Run("call Canvas/ClickEvent onClick");
		Assert.Equal(1, _called);
		foreach (var path in new[] { "Character_Camera", "Moji_Camera", "Canvas/CharacterEfffectFilm", "Canvas/ClickEvent" })
			Assert.False(Active(path), path);
		Run("wait 10");
		Assert.Equal(1, _called);	// 止めた演出はもう呼ばない
	}
}
