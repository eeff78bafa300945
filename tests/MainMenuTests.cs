/*
 * Plays the main menu scene through host commands. It checks mixer volumes, the typed lines, the
 * map slide, the options window, the save reset and scene changes. SavedFile writes keys straight
 * through DataSave, saves them, and drops the in-memory copy, so the next scene load reads only
 * the file. FileBool reads a key back from the file in the same way. Menu reloads SceneMain before
 * its commands and fails on any host error output. Checks that need to stay within one scene visit
 * therefore use Run instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// メインメニュー（SceneMain）をホストのシーンで：開始、キャラのセリフ、マップ、オプション、セーブ削除、シーン移動
public class MainMenuTests : GameTest
{
	/// <summary>
	/// Prefix of the toggle buttons in the options window.
	/// </summary>
	const string Win = "Canvas/Config/MainWin/SelectButton_";

	static GameObject Go(string path) { return Engine.FindAny(path); }
	static string Serif() { return Go("Canvas/SerifWindow/Text").GetComponent<Text>().text; }
	static float MapY() { return Go("Canvas/Map").transform.position.y; }
	static bool On(string path) { return Go(path).activeSelf; }
	// トグルの見た目：ON の画像が見えているか
	static bool Toggle(string name) { return Go(Win + name + "/ON").GetComponent<Image>().color.a == 1; }

	static float Volume(string name)
	{
		// GetFloat must succeed, so the exposed mixer parameter has to exist; the tests expect -80
		// when a sound is muted and 0 when it is on.
		Assert.True(Go("Main").GetComponent<SceneMain>()._audioMixer.GetFloat(name, out float v));
		return v;
	}

	// バトルなどが書いたセーブファイル（次の起動で読まれる）
	static void SavedFile(bool bgmOff, bool seOff, bool[] clears, bool specialFirst)
	{
		// Clearing first keeps keys from an earlier call out of the file.
		DataSave.deleteSaveData();
		DataSave.setData("bgmOffFlag", bgmOff);
		DataSave.setData("seOffFlag", seOff);
		DataSave.setData("specialCardFirstFlag", specialFirst);
		// null leaves stageClearFlags unwritten.
		if (clears != null) DataSave.setData("stageClearFlags", clears);
		DataSave.save();
		DataSave.deleteSaveData();
	}

	// ファイルだけを読み直した値
	static bool FileBool(string key)
	{
		// Dropping memory makes load take the value from the file alone.
		DataSave.deleteSaveData();
		DataSave.load();
		return DataSave.getData_Bool(key);
	}

	static string Menu(params string[] lines)
	{
		// SceneMain is reloaded first on every call.
		var all = new List<string> { "scene SceneMain" };
		all.AddRange(lines);
		string output = Run(all.ToArray());
		Assert.DoesNotContain("error", output);
		return output;
	}

	[Fact]
	public void StartPlaysMusicSetsMixerFromSaveAndTypesGreeting()
	{
		// BGM is off and SE is on.
		SavedFile(true, false, null, false);
		Menu("wait 0.45");
		Assert.True(Common.bgm.isPlaying);
		Assert.Equal(-80, Volume("BGMVolume"));
		Assert.Equal(0, Volume("SEVolume"));
		// After 0.45 s only part of the eight-character greeting has been typed.
		Assert.True(Serif().Length > 0 && Serif().Length < 8);	// 打ち出している途中
		Menu("wait 1");
		Assert.Equal("何をしようかな。", Serif());
		Assert.False(On("Canvas/Map") || On("Canvas/Config"));
	}

	[Fact]
	public void CharacterSerifTypesSixTipsInTurnThenWraps()
	{
		Menu("wait 1");
		var texts = new List<string>();
		// Seven calls: the six tips in turn, then back to the first.
		for (int i = 0; i < 7; i++)
		{
			Run("call Main characterSerif", "wait 0.05");
			// 0.05 s after each call fewer than five characters are shown, so each tip is typed
			// from the start.
			Assert.True(Serif().Length < 5);
			Run("wait 1");
			texts.Add(Serif());
		}
		Assert.StartsWith("同色どうしの３と２ペア", texts[0]);
		Assert.Equal("わたしの顔ツルツルスベスベでしょう？", texts[1]);
		Assert.Equal("あはは！君おもしろいね！", texts[5]);
		Assert.Equal(6, new HashSet<string>(texts).Count);
		Assert.Equal(texts[0], texts[6]);
	}

	[Fact]
	public void MapSlidesDownOverASecondThenFilmHides()
	{
		Menu("wait 1");
		// The map rests at y 420 and slides to 0 over one second; halfway through it lies between
		// the two.
		Assert.Equal(420, MapY());
		Menu("call Main buttonClick_MapDown", "wait 0.5");
		Assert.True(On("Canvas/Map") && MapY() > 0 && MapY() < 420);
		Run("wait 0.5");
		Assert.Equal(0, MapY());
		// The film is still shown right after the slide and is hidden 0.1 s later.
		Assert.True(On("Canvas/Film"));
		Run("wait 0.1");
		Assert.False(On("Canvas/Film"));
		Assert.Equal("どこに行こうかな？", Serif());

		// 出ているマップはもう動かない
		Assert.DoesNotContain("error", Run("call Main characterSerif", "call Main buttonClick_MapDown", "wait 1.2"));
		Assert.Equal(0, MapY());
		Assert.Equal("どこに行こうかな？", Serif());
	}

	[Fact]
	public void OptionsShowSavedSettingsAndCloseSavesThem()
	{
		SavedFile(true, false, new[] { true, true, false, true, true }, false);
		Menu("call Main buttonOptionClick");
		Assert.True(On("Canvas/Config"));
		// The BGM toggle shows off because bgmOffFlag was saved as true.
		Assert.False(Toggle("BGM"));
		Assert.True(Toggle("SE"));
		// With four clears, the special-card toggle and its option panel stay hidden.
		Assert.False(On(Win + "SpecialCardFirst") || On("Canvas/Config/MainWin/Option"));

		// Menu reloads the scene, so the options window is opened again before the toggles are
		// clicked.
		Menu("call Main buttonOptionClick", "call " + Win + "BGM onClick", "call " + Win + "SE offClick", "call Main buttonOptionCloseClick");
		Assert.False(On("Canvas/Config"));
		// When the window closes, the mixer follows the new toggles: BGM on at 0 and SE muted at
		// -80.
		Assert.Equal(0, Volume("BGMVolume"));
		Assert.Equal(-80, Volume("SEVolume"));
		Assert.False(FileBool("bgmOffFlag"));
		Assert.True(FileBool("seOffFlag"));
	}

	[Fact]
	public void SpecialCardFirstToggleOnlyWhenFiveCharactersAreReleased()
	{
		// 4人：出ず、保存されていた「オン」も閉じるとオフで保存される
		SavedFile(false, false, new[] { true, true, true, true, false }, true);
		Menu("call Main buttonOptionClick");
		Assert.False(On(Win + "SpecialCardFirst"));
		Menu("call Main buttonOptionClick", "call Main buttonOptionCloseClick");
		// Closing writes the hidden toggle as off, even though the file had it on.
		Assert.False(FileBool("specialCardFirstFlag"));

		// 5人：出て、保存された設定を見せ、切り替えが保存される
		SavedFile(false, false, new[] { true, true, true, true, true }, true);
		Menu("call Main buttonOptionClick");
		// With all five clears, both the toggle and its option panel are shown.
		Assert.True(On(Win + "SpecialCardFirst") && On("Canvas/Config/MainWin/Option"));
		Assert.True(Toggle("SpecialCardFirst"));
		Menu("call Main buttonOptionClick", "call " + Win + "SpecialCardFirst offClick", "call Main buttonOptionCloseClick");
		Assert.False(FileBool("specialCardFirstFlag"));
		Menu("call Main buttonOptionClick", "call " + Win + "SpecialCardFirst onClick", "call Main buttonOptionCloseClick");
		Assert.True(FileBool("specialCardFirstFlag"));
	}

	[Fact]
	public void SaveResetNoClosesYesWipesAndGoesToStart()
	{
		const string Reset = "Canvas/Config/SaveReset";
		// Every setting is on and BGM is muted, so the reset has something to undo.
		SavedFile(true, true, new[] { true, true, true, true, true }, true);
		Menu("call Main buttonOptionClick", "call Main buttonOptionSaveDeleteClick");
		Assert.True(On(Reset));
		// After hovering Yes, then No, and answering No, neither button may stay highlighted or
		// faded.
		Menu("call Main buttonOptionClick", "call Main buttonOptionSaveDeleteClick",
			"call " + Reset + "/Win/YesButton mouseEnter", "call " + Reset + "/Win/NoButton mouseEnter", "call Main buttonOptionSaveDeleteNoClick");
		Assert.False(On(Reset));
		foreach (string b in new[] { "YesButton", "NoButton" })
		{
			Assert.False(On(Reset + "/Win/" + b + "/On"));
			Assert.Equal(1, Go(Reset + "/Win/" + b).GetComponent<Image>().color.a);
		}
		// Answering No keeps the saved mute.
		Assert.Equal(-80, Volume("BGMVolume"));

		// 0.3 s after Yes, input is blocked but the scene has not changed; another 0.3 s reaches
		// SceneStart.
		string output = Run("call Main buttonOptionSaveDeleteClick", "call Main buttonOptionSaveDeleteYesClick", "wait 0.3");
		Assert.True(On("Canvas/BlockImage"));
		Assert.DoesNotContain("scene:", output);
		Assert.Contains("scene: SceneStart", Run("wait 0.3"));
		// The flags in memory are back to a new game.
		Assert.True(Common.bgmFlag && Common.seFlag && !Common.specialCardFirstFlag);
		Assert.False(FileBool("bgmOffFlag") || FileBool("specialCardFirstFlag"));
		// FileBool just loaded DataSave from the file, so this null shows that the clears are gone
		// from the file.
		Assert.Null(DataSave.getData_BoolArray("stageClearFlags"));

		// 次のメニューでは音が戻る（ミキサーは同じもの）
		Menu();
		// The mixer comes back unmuted for the next menu.
		Assert.Equal(0, Volume("BGMVolume"));
		Assert.Equal(0, Volume("SEVolume"));
	}

	[Fact]
	public void ButtonsChangeSceneAfterFadeOutAndEndSavesAndQuits()
	{
		// Each pair is a menu call and the scene it leads to.
		foreach (string[] c in new[] {
			new[] { "buttonCollectionClick", "ScenePictureBook" }, new[] { "buttonDeckClick", "SceneDeck" }, new[] { "pointSelect 3", "SceneSearch" } })
		{
			string output = Menu("wait 0.5", "call Main " + c[0], "wait 0.3");
			float alpha = Go("Canvas/EffectFilm").GetComponent<Image>().color.a;
			// 0.3 s in, the fade film is partway through and input is blocked.
			Assert.True(On("Canvas/BlockImage") && alpha > 0 && alpha < 1);
			Assert.True(Common.bgm.isPlaying);
			Assert.DoesNotContain("scene: " + c[1], output);
			Assert.Contains("scene: " + c[1], Run("wait 0.3"));
			// The BGM stops only when the dungeon is entered.
			Assert.Equal(c[1] != "SceneSearch", Common.bgm.isPlaying);
		}
		// pointSelect 3 also set the character id to 3.
		Assert.Equal(3, Common.getCharacterID());

		Menu();
		Assert.True(Common.bgm.isPlaying);	// 戻ると、残っていたBGMをまた鳴らす
		Common.bgmFlag = false;
		// buttonEndClick saves before quitting, so the bgmFlag cleared just before reaches the
		// file as bgmOffFlag true.
		Assert.Contains("quit", Run("call Main buttonEndClick"));
		Assert.True(FileBool("bgmOffFlag"));
	}
}
