/*
 * Round-trips Common's save data through DataSave and the file named save, and checks how DataSave
 * encodes each kind of value. Each test starts with no save file. A restart is simulated by
 * calling DataSave.deleteSaveData and then Common.init, so only what dataSave wrote to the file
 * can come back. Dungeon pieces, events and map status are handled per dungeon id: load the id,
 * change the working values, then save them back under that id. The tests expect a dungeon that
 * was never saved to read as all false or zero.
 */
using System.IO;
using Xunit;

// Common のセーブデータ（DataSave を通してファイル「save」に保存）と DataSave そのもの
public class CommonTests : GameTest
{
	// 新しいゲームの状態：BGM・効果音はオン、どのダンジョンも未保存
	private static void assertNewGame()
	{
		Assert.True(Common.bgmFlag);
		Assert.True(Common.seFlag);
		Assert.False(Common.specialCardFirstFlag);
		// Ids 1 to 5 cover every dungeon these tests enter; loadSaveGetDungeonEventFlags returns
		// false when nothing was saved for that id.
		for (int id = 1; id <= 5; id++)
		{
			Assert.False(Common.getSearchFirstFlags(id));
			Assert.False(Common.loadSaveGetDungeonEventFlags(id));
		}
		// The release count follows the stage-clear flags, so zero also shows that the clears were
		// wiped.
		Assert.Equal(0, Common.getCharacterReleaseNums());
	}

	[Fact]
	public void SaveDataComesBackAfterAFreshLoadFromTheFile()
	{
		Common.init();
		Common.bgmFlag = false;
		Common.specialCardFirstFlag = true;
		Common.setSearchFirstFlags(3, true);
		Common.setCardReleaseFlags(2, true);
		// ダンジョン3 のピース・イベント・マップ（SceneSearch と同じ読み込み・変更・保存）
		Common.loadSaveGetSliceImageFlags(3); Common.setSaveGetSliceImageFlags(8, true); Common.saveSaveGetSliceImageFlags(3);
		// Each block is loaded for id 3 before its set call, so the change lands in dungeon 3's
		// working copy, and it is saved back under id 3 before dataSave writes the file.
		Common.loadSaveGetDungeonEventFlags(3); Common.setSaveGetDungeonEventFlags(4, true); Common.saveSaveGetDungeonEventFlags(3);
		// Map indexes 0 and 6 get values 2 and 3, which the check after the reload reads back.
		Common.loadGetDungeonMapStatus(3); Common.moveDungeonStatus(0, 2); Common.moveDungeonStatus(6, 3); Common.saveGetDungeonMapStatus(3);
		// Without dataSave nothing reaches the file, and the reload would show a new game.
		Common.dataSave();

		// メモリ上の値を変えてから、ファイルだけを頼りに読み直す
		Common.bgmFlag = true; Common.specialCardFirstFlag = false;
		// These in-memory values undo the saved ones, so any check that passes after the reload
		// can only have its value from the file.
		Common.setSearchFirstFlags(3, false); Common.setCardReleaseFlags(2, false);
		// deleteSaveData drops DataSave's in-memory values while the file stays, so init rebuilds
		// Common from the file alone.
		DataSave.deleteSaveData();
		Common.init();

		Assert.False(Common.bgmFlag);
		// seFlag was never changed, so it keeps its default of true.
		Assert.True(Common.seFlag);
		Assert.True(Common.specialCardFirstFlag);
		Assert.True(Common.getSearchFirstFlags(3) && !Common.getSearchFirstFlags(1));
		// Card release flags are checked by writing them back into DataSave and reading the array
		// there; index 2 is the one set before the save.
		Common.dataSave();
		Assert.Equal(new[] { false, false, true, false, false }, DataSave.getData_BoolArray("cardReleaseFlags"));

		Common.loadSaveGetSliceImageFlags(3);
		Assert.True(Common.getSaveGetSliceImageFlags(8) && !Common.getSaveGetSliceImageFlags(0));
		Assert.True(Common.loadSaveGetDungeonEventFlags(3));
		Assert.True(Common.getSaveGetDungeonEventFlags(4) && !Common.getSaveGetDungeonEventFlags(3));
		Common.loadGetDungeonMapStatus(3);
		// Only the first eight map entries are compared: index 0 holds 2 and index 6 holds 3.
		Assert.Equal(new[] { 2, 0, 0, 0, 0, 0, 3, 0 }, Common.getMoveDungeonStatus()[0..8]);

		// 一度も保存していないダンジョンはすべて false / 0
		Assert.False(Common.loadSaveGetDungeonEventFlags(4));
		// Loading dungeon 4, which was never saved, must clear the working values rather than keep
		// dungeon 3's.
		Common.loadSaveGetSliceImageFlags(4);
		Common.loadGetDungeonMapStatus(4);
		// Piece indexes 0 to 8 and event indexes 0 to 49 are the ranges checked.
		for (int i = 0; i < 9; i++) Assert.False(Common.getSaveGetSliceImageFlags(i));
		for (int i = 0; i < 50; i++) Assert.False(Common.getSaveGetDungeonEventFlags(i));
		Assert.All(Common.getMoveDungeonStatus(), status => Assert.Equal(0, status));
	}

	[Fact]
	public void StageClearHandsOverSpecialCardsAndReleasesCharacters()
	{
		Common.init();
		// Clears at indexes 0 and 3 are expected to become card release flags 0 and 3 and two
		// released characters.
		DataSave.setData("stageClearFlags", new[] { true, false, false, true, false });
		Common.stageClearGetSpecialCard();
		Common.dataSave();
		Assert.Equal(2, Common.getCharacterReleaseNums());
		Assert.Equal(new[] { true, false, false, true, false }, DataSave.getData_BoolArray("cardReleaseFlags"));
		// Card index 3 of group 5 is expected to be the third special card.
		Assert.Equal("スペシャルカード3", Common.getCardDataName(Common.getCardDataNum(5, 3)));
	}

	[Fact]
	public void DataResetBringsBackANewGame()
	{
		Common.init();
		assertNewGame();
		Common.seFlag = false; Common.specialCardFirstFlag = true; Common.setSearchFirstFlags(1, true);
		DataSave.setData("stageClearFlags", new[] { true, true, true, true, true });
		// Loading and then saving dungeon 1's event flags creates a saved entry, so the reset also
		// has to remove per-dungeon data.
		Common.loadSaveGetDungeonEventFlags(1); Common.saveSaveGetDungeonEventFlags(1);
		Common.dataSave();

		// SceneMain のセーブ削除と同じ順
		Common.dataReset();
		// dataLoad right after dataReset must still give a new game, so the reset has to clear
		// DataSave's stored values and not just Common's fields.
		Common.dataLoad();
		assertNewGame();

		// ファイルも新しいゲーム
		DataSave.deleteSaveData();
		// A reload from the file alone shows that the reset also reached the file.
		Common.init();
		assertNewGame();
	}

	[Fact]
	public void DataSaveKeepsEachKindOfValueThroughTheFile()
	{
		// A new working folder has no save file, so load returns false.
		Assert.False(DataSave.load());
		DataSave.setData("int", -1234);
		DataSave.setData("str", "テキスト abc");
		DataSave.setData("on", true);
		DataSave.setData("off", false);
		DataSave.setData("ints", new[] { 3, 0, 255 });
		DataSave.setData("strs", new[] { "a", "い", "" });
		DataSave.setData("bools", new[] { false, true, false });
		DataSave.setData("ints2", new[,] { { 1, 0 }, { 0, 44 } });
		DataSave.setData("strs2", new[,] { { "a", "b" }, { "c", "d" } });
		DataSave.setData("bools2", new[,] { { true, false }, { false, true } });
		DataSave.save();
		// The file must not contain the Japanese text as written.
		Assert.DoesNotContain("テキスト", File.ReadAllText("save"));

		DataSave.deleteSaveData();
		// After the in-memory copy is dropped, load reads the file and returns true, and
		// getLoadCompFlag then reports the finished load.
		Assert.True(DataSave.load());
		Assert.True(DataSave.getLoadCompFlag());
		Assert.Equal(-1234, DataSave.getData_Int("int"));
		Assert.Equal("テキスト abc", DataSave.getData_String("str"));
		// A key that was never set reads as false.
		Assert.True(DataSave.getData_Bool("on") && !DataSave.getData_Bool("off") && !DataSave.getData_Bool("missing"));
		// A false bool read back as a string is empty, so false is stored as empty text.
		Assert.Equal("", DataSave.getData_String("off"));
		// A missing array key gives null instead of an empty array.
		Assert.Null(DataSave.getData_IntArray("missing"));
		Assert.Equal(new[] { 3, 0, 255 }, DataSave.getData_IntArray("ints"));
		Assert.Equal(new[] { "a", "い", "" }, DataSave.getData_StringArray("strs"));
		Assert.Equal(new[] { false, true, false }, DataSave.getData_BoolArray("bools"));
		// 二次元配列は読み出す関数がないので、保存された文字列（行は「_」、列は「,」）で確かめる
		Assert.Equal("1,_,44", DataSave.getData_String("ints2"));
		// Zero and false are stored as empty cells: ints2 has rows "1," and ",44" joined by "_"
		// into "1,_,44", and bools2 becomes "1,_,1" in the same way, with true written as 1.
		Assert.Equal("a,b_c,d", DataSave.getData_String("strs2"));
		Assert.Equal("1,_,1", DataSave.getData_String("bools2"));
	}
}
