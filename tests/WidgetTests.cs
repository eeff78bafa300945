/*
 * Exercises UI widgets through a scripted driver: Run feeds text commands (scene loads, object
 * creation, method calls, timed waits), and the assertions then read sprite names, alpha values,
 * positions and counters. Save flags are written before a scene that reads them at init is loaded.
 * Callbacks are wrapped by Count, so each test checks both how many times and when they fire.
 * Timing checks bracket each event with a wait just before and just after it, so each assertion
 * pins a window rather than an exact frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// 図鑑のスライス画像、カード、HPゲージ、ボタンとフィルム、タイマー
public class WidgetTests : GameTest
{
	/// <summary>
	/// Piece flags count from 0 and image names from 1, so flag 4 shows up under Image_5; each
	/// image holds an On and an Off child.
	/// </summary>
	const string P = "Canvas/SliceImage/Images/Image_";

	static GameObject Go(string path) => Engine.FindAny(path);
	static Image Img(string path) => Go(path).GetComponent<Image>();
	static T Get<T>(string path) where T : Component => Go(path).GetComponent<T>();
	/// <summary>
	/// Steps the engine once per loop for per-frame behaviour such as the gauge and the looper; n
	/// of zero or less steps nothing.
	/// </summary>
	static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Step(); }
	// 呼ばれた回数を n[i] に数えるコールバック
	static CallableAction Count(int[] n, int i) => new CallableAction(() => n[i]++);

	// SceneSearch のピースと同じ: キャラクターのフラグを読み、立て、保存する
	static void GivePieces(int character, params int[] pieces)
	{
		Common.loadSaveGetSliceImageFlags(character);
		// Pieces are zero-based flag indices; with none given, the loaded flags are saved back
		// unchanged.
		foreach (int p in pieces) Common.setSaveGetSliceImageFlags(p, true);
		Common.saveSaveGetSliceImageFlags(character);
	}

	[Fact]
	public void PictureBookFadesInTheGotPiecesAndHitTogglesThemOnlyOnceAFadeHasEnded()
	{
		// Character 2 gets flags 0 and 4, which appear as Image_1 and Image_5; the background and
		// piece sprite names are built from the character number and the flag.
		GivePieces(2, 0, 4);
		Run("scene ScenePictureBook", "call Canvas/SliceImage init 2");
		Assert.Equal("スライスイメージ_2", Img("Canvas/SliceImage/ImageBG").sprite.name);
		Assert.Equal("スライスイメージ_2_石差分_4", Img(P + "5/On").sprite.name);
		// Right after init the got pieces are still transparent; the half-second wait, the hit and
		// 0.6 s more let the fade-in finish.
		Assert.Equal(0, Img(P + "1/On").color.a);
		Run("wait 0.5", "call Canvas/SliceImage hitEvent", "wait 0.6");	// フェード中のヒットは無視
		foreach (int i in new[] { 1, 5 })
		{
			Assert.Equal(1, Img(P + i + "/On").color.a);
			Assert.Equal(0, Img(P + i + "/Off").color.a);
		}
		Assert.Equal(0, Img(P + "2/On").color.a);	// 取っていないピース
		Assert.True(Img(P + "2/Off").enabled && Img(P + "2/Off").color.a == 1);

		// The first hit starts a toggle; the second lands 0.5 s in, while that fade still runs, so
		// it is dropped and piece 5 ends up Off.
		Run("call Canvas/SliceImage hitEvent", "wait 0.5", "call Canvas/SliceImage hitEvent", "wait 0.6");
		Assert.Equal(0, Img(P + "5/On").color.a);
		Assert.Equal(1, Img(P + "5/Off").color.a);
		// A 1.1 s wait covers one whole toggle back to On.
		Run("call Canvas/SliceImage hitEvent", "wait 1.1");
		Assert.Equal(1, Img(P + "5/On").color.a);

		// close clears the back button's hover state, hides the panel and resets the piece alpha
		// to zero.
		Run("call Canvas/SliceImage/BackButton mouseEnter", "call Canvas/SliceImage close");
		Assert.False(Go("Canvas/SliceImage/BackButton/On").activeSelf);
		Assert.False(Go("Canvas/SliceImage").activeSelf);
		Assert.Equal(0, Img(P + "1/On").color.a);
	}

	[Fact]
	public void PictureBookDropsTheOffImagesOnlyWithAllNinePieces()
	{
		// Character 3 lacks flag 8, so its Off images stay enabled; character 4 has all nine.
		GivePieces(3, 0, 1, 2, 3, 4, 5, 6, 7);
		GivePieces(4, 0, 1, 2, 3, 4, 5, 6, 7, 8);
		Run("scene ScenePictureBook", "call Canvas/SliceImage init 3");
		for (int i = 1; i <= 9; i++) Assert.True(Img(P + i + "/Off").enabled);
		// Running init again on the same panel for another character recomputes the Off images.
		Run("call Canvas/SliceImage init 4");
		for (int i = 1; i <= 9; i++) Assert.False(Img(P + i + "/Off").enabled);
	}

	[Fact]
	public void CardsAreHandedOutFlippedOpenAndDeleted()
	{
		// Slots 0 and 1 count the player card's start and end callbacks, slots 2 and 3 the enemy
		// card's.
		int[] n = new int[4];
		Run("new Canvas/Card Image Card", "new Canvas/Enemy Image Card");
		Card card = Get<Card>("Canvas/Card"), enemy = Get<Card>("Canvas/Enemy");
		card.setReverseImage();
		enemy.setReverseImage();
		card.setCardType(1, 5, 2);
		enemy.setCardType(2, 5, 3);
		card.actionHandOut(100, 50, 0.5f, 0.5f, Count(n, 0), Count(n, 1));
		enemy.actionEnemyHandOut(-100, 50, 0.5f, 0.5f, Count(n, 2), Count(n, 3));
		// The 0.45 s and 0.55 s checks bracket the hand-out delay; both start callbacks fire
		// between them.
		Run("wait 0.45");
		Assert.Equal(new[] { 0, 0, 0, 0 }, n);
		Run("wait 0.1");	// 遅延のあと: 開始の呼び出し
		Assert.Equal(new[] { 1, 0, 1, 0 }, n);
		Run("wait 0.8");	// 移動済み、めくっている途中
		Assert.Equal(new Vector3(100, 50, 0), card.transform.position);
		Assert.Equal("cardBack", Img("Canvas/Card").sprite.name);
		// By 1.6 s in total both end callbacks have run, and the player card shows card_5_2, built
		// from the last two setCardType arguments.
		Run("wait 0.25");
		Assert.Equal(new[] { 1, 1, 1, 1 }, n);
		Assert.Equal("card_5_2", Img("Canvas/Card").sprite.name);
		Assert.Equal(new Vector3(0.5f, 0.5f, 1), card.transform.localScale);
		Assert.Equal("cardBack", Img("Canvas/Enemy").sprite.name);	// 敵のカードは裏のまま
		Assert.Equal(new Vector3(-100, 50, 0), enemy.transform.position);

		// The delete reuses slot 0, so its single call shows as n[0] going from 1 to 2; the card
		// ends at (0, -200) with x scale 0 and y scale 0.7.
		card.actionDeletet(0, -200, 0.2f, Count(n, 0));
		Run("wait 0.35");	// 縮み終わりで呼ばれる
		Assert.Equal(2, n[0]);
		Run("wait 0.4");
		Assert.Equal(new Vector3(0, -200, 0), card.transform.position);
		Assert.Equal(new Vector3(0, 0.7f, 1), card.transform.localScale);

		// setImageID replaces only the last part of the sprite name and keeps the 5 from
		// setCardType.
		card.setImageID(4);
		Assert.Equal("card_5_4", Img("Canvas/Card").sprite.name);
		card.setReverseImage();
		Assert.Equal("cardBack", Img("Canvas/Card").sprite.name);
		Assert.Equal(0, card.getType());
	}

	[Fact]
	public void DeckCardsStartFaceDownAndFlipOpenToTheirScene()
	{
		Run("scene SceneDeck");
		const string C = "Canvas/Cards/Card_3";
		var card = Get<Card_SceneDeck>(C);
		Assert.Equal("cardBack", Img(C).sprite.name);
		card.setCardType(7, 5, 1);
		// At 0.05 s the card is halfway through shrinking in x, 0.4 of the scene's 0.8, and still
		// shows its back; by 0.25 s it shows its face.
		card.actionOpenStart();
		Run("wait 0.05");
		Assert.Equal("cardBack", Img(C).sprite.name);
		Assert.Equal(0.4f, card.transform.localScale.x, 3);
		Run("wait 0.2");
		Assert.Equal("card_5_1", Img(C).sprite.name);
		Assert.Equal(new Vector3(0.8f, 0.8f, 1), card.transform.localScale);	// シーンの大きさに戻る
		card.setAlpha(0.5f);
		Assert.Equal(0.5f, Img(C).color.a);

		// Run returns the command output, so the getID result is matched as text.
		Assert.Contains("CardGuide.getID => 9", Run("new Guide CardGuide", "set Guide CardGuide _id 9", "call Guide getID"));
	}

	[Fact]
	public void HPGaugeSetsAtOnceAndAnimatesOnePointAFrameToTheNewValueWithinZeroToMax()
	{
		// The gauge scales its Gauge child in x to value over max.
		Run("new Canvas/HP Image HPGauge", "new Canvas/HP/Gauge Image");
		var hp = Get<HPGauge>("Canvas/HP");
		Func<float> bar = () => Go("Canvas/HP/Gauge").transform.localScale.x;
		hp.setGauge(0, 0);
		Assert.Equal(0, bar());	// 1 未満は 0
		hp.setGauge(-5, 100);
		Assert.Equal(0, bar());
		// 10 of 20 gives a bar of 0.5.
		hp.setGauge(10, 20);
		Assert.Equal(0.5f, bar());

		// Each frame moves one point, 1/20 = 0.05 of the bar: 0.5 becomes 0.55 after one frame and
		// 0.75 after ten, where it stops.
		hp.setGaugeAnimation(15, 20);
		Frames(1);
		Assert.Equal(0.55f, bar());
		Frames(9);
		Assert.Equal(0.75f, bar());	// 新しい値で止まる
		// Targets are clamped: -3 animates down to 0, 0.75 becoming 0.7 after one frame, and 30
		// animates up to 20, a full bar of 1.
		hp.setGaugeAnimation(-3, 20);
		Frames(1);
		Assert.Equal(0.7f, bar());
		Frames(20);
		Assert.Equal(0, bar());
		hp.setGaugeAnimation(30, 20);
		Frames(30);
		Assert.Equal(1, bar());
	}

	[Fact]
	public void SelectButtonSwitchesAndSoundsOnlyOnAChange()
	{
		// The SE button sits in the config window opened by the option click, and it starts
		// switched on.
		Run("scene SceneMain", "call Main buttonOptionClick");
		const string B = "Canvas/Config/MainWin/SelectButton_SE";
		var select = Get<ButtonSelect>(B);
		var se = Get<AudioSource>(B);
		Assert.True(select.getOnFlag());
		// The sound is stopped before each click, so isPlaying shows whether that click itself
		// played it; clicking the side already chosen plays nothing.
		se.Stop();
		select.onClick();
		Assert.False(se.isPlaying);
		select.offClick();
		Assert.True(se.isPlaying);
		Assert.Equal(0, Img(B + "/ON").color.a);
		Assert.Equal(1, Img(B + "/OFF").color.a);
		Assert.False(select.getOnFlag());
		se.Stop();
		select.offClick();
		Assert.False(se.isPlaying);
		select.onClick();
		Assert.True(se.isPlaying && select.getOnFlag());
	}

	[Fact]
	public void ButtonsShowTheirHoverTextAndPlace()
	{
		Engine.Build(() => {	// インスペクターの値は Awake の前
			var back = new GameObject("Back");
			// The back image rests at 0.6 alpha; hovering sets it to 0 and shows On, and leaving
			// restores 0.6.
			back.AddComponent<Image>().color = new Color(1, 1, 1, 0.6f);
			new GameObject("On").transform.SetParent(back.transform, false);
			back.AddComponent<ButtonSetting_OnMouse>();
			var cursor = new GameObject("Cursor");
			var start = new GameObject("Start");
			// Start sits at y 100; on enter the cursor moves to y 68.5 and the text turns light
			// grey, and exit restores the colour set here.
			start.transform.localPosition = new Vector3(0, 100, 0);
			start.AddComponent<Text>().color = new Color(0.2f, 0.4f, 0.6f);
			start.AddComponent<UI_Button>()._cursor = cursor;
		});
		Run("call Back mouseEnter");
		Assert.True(Go("Back/On").activeSelf);
		Assert.Equal(0, Img("Back").color.a);
		Run("call Back mouseExit");
		Assert.False(Go("Back/On").activeSelf);
		Assert.Equal(0.6f, Img("Back").color.a);

		Run("call Start enter");
		Assert.Equal(new Color(0.9f, 0.9f, 0.9f), Get<Text>("Start").color);
		Assert.Equal(68.5f, Go("Cursor").transform.localPosition.y);
		Run("call Start exit");
		Assert.Equal(new Color(0.2f, 0.4f, 0.6f), Get<Text>("Start").color);

		// setPosition sets local x and y with z left at 0, and setActive false hides the button
		// object itself.
		Run("new Canvas/Yes ButtonSetting", "new Canvas/Yes/Text Text", "call Canvas/Yes setText はい",
			"call Canvas/Yes setPosition 30 -40", "call Canvas/Yes setActive false");
		Assert.Equal("はい", Get<Text>("Canvas/Yes/Text").text);
		Assert.Equal(new Vector3(30, -40, 0), Go("Canvas/Yes").transform.localPosition);
		Assert.False(Go("Canvas/Yes").activeSelf);
	}

	[Fact]
	public void EffectFilmFlashesFadesAndSlidesThenCallsBack()
	{
		Run("scene SceneMain");
		var film = Get<EffectFilm>("Canvas/EffectFilm");
		var image = Img("Canvas/EffectFilm");
		int[] n = new int[4];
		// The stone flash sets an opaque colour with red and no green at once, then fades it out
		// within 0.55 s.
		film.stoneFlashEffect();
		Assert.True(image.color.r > 0 && image.color.g == 0 && image.color.a == 1);
		Run("wait 0.55");
		Assert.Equal(0, image.color.a);

		// fadeOut starts from transparent black and calls back only once fully black, between 0.45
		// s and 0.55 s; fadeIn reverses it and stops catching raycasts.
		film.fadeOut(Count(n, 0));
		Assert.Equal(new Color(0, 0, 0, 0), image.color);
		Run("wait 0.45");
		Assert.Equal(0, n[0]);
		Run("wait 0.1");
		Assert.Equal(1, n[0]);
		Assert.Equal(new Color(0, 0, 0, 1), image.color);
		Assert.True(image.raycastTarget);	// 真っ暗: 押せない
		film.fadeIn(Count(n, 1));
		Run("wait 0.55");
		Assert.Equal(new[] { 1, 1 }, n[0..2]);
		Assert.Equal(0, image.color.a);
		Assert.False(image.raycastTarget);
		film.stoneFlashEffect();	// 前のフェードのコールバックはもう呼ばない
		Run("wait 0.55");
		Assert.Equal(new[] { 1, 1 }, n[0..2]);

		// The image first moves right; the first callback comes between 0.2 s and 0.3 s, the
		// second by 0.55 s, ending at x -1280.
		film.imageSlideMove(Count(n, 2), Count(n, 3));
		Run("wait 0.2");
		Assert.True(image.transform.localPosition.x > 0 && n[2] == 0);
		Run("wait 0.1");
		Assert.Equal(1, n[2]);
		Run("wait 0.25");
		Assert.Equal(new[] { 1, 1, 1, 1 }, n);
		Assert.Equal(-1280, image.transform.localPosition.x);
	}

	[Fact]
	public void TimerFuncCallsEachFuncAfterItsTimeAndStopsOneOrAll()
	{
		// The short wait runs the new component through its first frames before it is used.
		Run("new T TimerFunc", "wait 0.1");
		var timer = Get<TimerFunc>("T");
		int[] n = new int[4];
		// Four slots; setFunc returns the slot it took, here 0, 1 and 2 in order.
		timer.setLength(4);
		Assert.Equal(0, timer.setFunc(Count(n, 0), 0.5f));
		Assert.Equal(1, timer.setFunc(Count(n, 1), 1));
		Assert.Equal(2, timer.setFunc(Count(n, 2), 1));
		timer.setFunc(Count(n, 3), 0);	// 0 秒はすぐ
		Assert.Equal(new[] { 0, 0, 0, 1 }, n);
		// After 0.3 s slot 1 reports 0.3 s elapsed; stopping it clears that to 0 and its call
		// never comes, while slot 0 fires at 0.55 s in total.
		Run("wait 0.3");
		Assert.Equal(0.3f, timer.getTimeElapsed(1), 3);
		timer.stopFunc(1);
		Assert.Equal(0, timer.getTimeElapsed(1));
		Run("wait 0.25");
		Assert.Equal(new[] { 1, 0, 0, 1 }, n);
		// This cancels slot 2, still 0.45 s short of its 1 s.
		timer.stopAllFunc();
		Run("wait 1");
		Assert.Equal(new[] { 1, 0, 0, 1 }, n);
	}

	[Fact]
	public void TimerFuncResumesEachPausedFuncWithItsTimeLeftUnderItsOwnId()
	{
		Run("new T TimerFunc", "wait 0.1");
		var timer = Get<TimerFunc>("T");
		int[] n = new int[2];
		timer.setLength(3);
		timer.setFunc(Count(n, 0), 1);
		timer.setFunc(Count(n, 1), 2);
		Run("wait 0.5");
		// Paused at 0.5 s, slot 0 has 0.5 s left and slot 1 has 1.5 s; the three paused seconds
		// count for nothing.
		timer.pauseAllFunc();
		Run("wait 3");
		Assert.Equal(new[] { 0, 0 }, n);
		timer.startAllFunc();
		// After resuming, slot 0 fires between 0.45 s and 0.55 s, matching its 0.5 s left.
		Run("wait 0.45");
		Assert.Equal(new[] { 0, 0 }, n);
		Run("wait 0.1");
		Assert.Equal(new[] { 1, 0 }, n);
		timer.stopFunc(1);	// 再開したものもその id で止まる
		Run("wait 2");
		Assert.Equal(new[] { 1, 0 }, n);
		timer.pauseAllFunc();	// 終わったものは二度目の再開で呼ばれない
		timer.startAllFunc();
		Run("wait 2");
		Assert.Equal(new[] { 1, 0 }, n);
	}

	[Fact]
	public void SimpleTimerCallsOnceAfterItsTimeUnlessStoppedAndTheLooperEveryFrame()
	{
		Run("new S TimerFunc_Simple", "wait 0.1");
		var simple = Get<TimerFunc_Simple>("S");
		int[] n = new int[4];
		simple.setFunc(Count(n, 0), 0.5f);
		Run("wait 0.45");
		Assert.Equal(0, n[0]);
		Run("wait 1");
		Assert.Equal(1, n[0]);
		// Stopped 0.3 s into its 0.5 s, this func is never called.
		simple.setFunc(Count(n, 1), 0.5f);
		Run("wait 0.3");
		simple.stopFunc();
		Run("wait 1");
		Assert.Equal(0, n[1]);
		simple.setFunc(Count(n, 0), 0.3f);	// 待っている間に登録し直すと、新しいほうだけを呼ぶ
		simple.setFunc(Count(n, 1), 0.5f);
		Run("wait 1");
		Assert.Equal(new[] { 1, 1 }, n[0..2]);

		// The looper calls its func once per frame, and a new setUpdateFunc replaces the old one,
		// so five frames give slot 2 five calls and the next three go only to slot 3.
		Run("new R Action_Roop");
		var roop = Get<Action_Roop>("R");
		roop.setUpdateFunc(Count(n, 2));
		Frames(5);
		roop.setUpdateFunc(Count(n, 3));
		Frames(3);
		Assert.Equal(new[] { 5, 3 }, n[2..4]);
	}
}
