/*
 * Static state shared by every scene: sound settings, the selected dungeon, a talk ID and an enemy
 * life for the next battle, and per-dungeon progress that is swapped in and out by character ID.
 * init runs dataLoad only when DataSave.getLoadCompFlag() is false; dataLoad and dataSave move the
 * sound flags, specialCardFirstFlag and the two five-entry arrays between these fields and
 * DataSave. The slice-image, event and map arrays travel only through their own load and save
 * methods under keys ending in the character ID ("dungeonMapStatus_2"), so a caller loads a
 * character's arrays before reading them and saves them before switching. Character IDs run 1 to 5
 * and are shifted to 0-based indexes.
 */
using UnityEngine;

// ゲーム全体で共有するデータ（シーンをまたいで保持し、DataSaveでセーブファイルに保存する）
public static class Common
{
	//------------------
	//数
	//------------------
	private const int CHARACTER_LENGTH = 5;				// キャラクター（ダンジョン）の数
	private const int SLICE_IMAGE_LENGTH = 9;			// スライス画像のピースの数
	private const int DUNGEON_EVENT_LENGTH = 100;		// ダンジョン1つのイベントの最大数
	private const int DUNGEON_PARTS_LENGTH = 400;		// ダンジョン1つのパーツの最大数

	//------------------
	//設定・シーン間のデータ
	//------------------
	public static AudioSource bgm;						// シーンをまたいで鳴らすBGM
	public static bool bgmFlag = true;					// BGMのオン・オフ（保存は「bgmOffFlag」：保存がなければオン）
	public static bool seFlag = true;					// 効果音のオン・オフ（保存は「seOffFlag」：保存がなければオン）
	public static bool specialCardFirstFlag;			// スペシャルカードを最初に出すかどうか
	public static int enemyLife;						// 次のバトルの敵のライフ

	private static int _upLife;							// このダンジョンで取得したライフ
	/// <summary>
	/// IDs start at 1: getDungeonName(1) reads _dungeonNames[0], and 0 or 6 throws
	/// IndexOutOfRangeException, as do the other characterID - 1 indexers.
	/// </summary>
	private static int _characterID = 1;				// 選択中のキャラクター（ダンジョン）ID 1〜5
	private static int _sceneTalkID = 1;				// バトルで読み込む会話のID

	//------------------
	//セーブするデータ
	//------------------
	private static bool[] _searchFirstFlags = new bool[CHARACTER_LENGTH];		// ダンジョンに入ったことがあるか
	private static bool[] _cardReleaseFlags = new bool[CHARACTER_LENGTH];		// 持っているスペシャルカード
	private static bool[] _sliceImageFlags = new bool[SLICE_IMAGE_LENGTH];		// 現在のダンジョンのピース取得フラグ
	private static bool[] _dungeonEventFlags = new bool[DUNGEON_EVENT_LENGTH];	// 現在のダンジョンのイベント実行フラグ
	private static int[] _dungeonMapStatus = new int[DUNGEON_PARTS_LENGTH];		// 現在のダンジョンのマップ状態（0:未発見 1:発見 2:通過 3:ボス）

	//------------------
	//テキスト・カード表
	//------------------
	private static string[] _dungeonNames = { "ダンジョン1", "ダンジョン2", "ダンジョン3", "ダンジョン4", "ダンジョン5" };

	// カード表（種類・ID・名前）：種類5はスペシャルカード、ダンジョン1つにつき1枚
	private static int[] _cardDataTypes = { 5, 5, 5, 5, 5 };
	private static int[] _cardDataIDs = { 1, 2, 3, 4, 5 };
	private static string[] _cardDataNames = { "スペシャルカード1", "スペシャルカード2", "スペシャルカード3", "スペシャルカード4", "スペシャルカード5" };


	// 起動してから最初の1回だけセーブデータをロードする
	public static void init()
	{
		if (!DataSave.getLoadCompFlag()) dataLoad();
	}

	// ライフ追加
	public static void initUpLife() { _upLife = 0; }
	public static void addUpLife(int num) { _upLife += num; }

	// キャラクター（ダンジョン）
	public static void setCharacterID(int id) { _characterID = id; }
	public static int getCharacterID() { return _characterID; }
	public static int getCharacterLength() { return CHARACTER_LENGTH; }
	public static string getDungeonName(int characterID) { return _dungeonNames[characterID - 1]; }

	// 初めてダンジョンに入ったかどうか
	public static bool getSearchFirstFlags(int characterID) { return _searchFirstFlags[characterID - 1]; }
	public static void setSearchFirstFlags(int characterID, bool flag) { _searchFirstFlags[characterID - 1] = flag; }

	// スライス画像のピース（キャラクターごとに保存）
	public static void loadSaveGetSliceImageFlags(int characterID)
	{
		bool[] flags = DataSave.getData_BoolArray("sliceImageFlags_" + characterID);
		// A missing key gives a fresh all-false array of 9; a saved array is taken at whatever
		// length it was saved with.
		_sliceImageFlags = flags != null ? flags : new bool[SLICE_IMAGE_LENGTH];
	}
	public static bool getSaveGetSliceImageFlags(int num) { return _sliceImageFlags[num]; }
	public static void setSaveGetSliceImageFlags(int num, bool flag) { _sliceImageFlags[num] = flag; }
	public static void saveSaveGetSliceImageFlags(int characterID) { DataSave.setData("sliceImageFlags_" + characterID, _sliceImageFlags); }

	// ダンジョンのイベント（キャラクターごとに保存）
	// @return : 保存されたフラグがあったかどうか
	public static bool loadSaveGetDungeonEventFlags(int characterID)
	{
		bool[] flags = DataSave.getData_BoolArray("dungeonEventFlags_" + characterID);
		_dungeonEventFlags = flags != null ? flags : new bool[DUNGEON_EVENT_LENGTH];
		// Tells whether the key existed; a missing key and an all-false saved array leave the same
		// flags but answer differently.
		return flags != null;
	}
	public static bool getSaveGetDungeonEventFlags(int num) { return _dungeonEventFlags[num]; }
	public static void setSaveGetDungeonEventFlags(int num, bool flag) { _dungeonEventFlags[num] = flag; }
	public static void saveSaveGetDungeonEventFlags(int characterID) { DataSave.setData("dungeonEventFlags_" + characterID, _dungeonEventFlags); }

	// ダンジョンのマップ状態（キャラクターごとに保存）
	public static void loadGetDungeonMapStatus(int characterID)
	{
		int[] status = DataSave.getData_IntArray("dungeonMapStatus_" + characterID);
		_dungeonMapStatus = status != null ? status : new int[DUNGEON_PARTS_LENGTH];
	}
	/// <summary>
	/// The live array, not a copy: a caller's writes change what saveGetDungeonMapStatus stores
	/// next.
	/// </summary>
	public static int[] getMoveDungeonStatus() { return _dungeonMapStatus; }
	public static void moveDungeonStatus(int num, int status) { _dungeonMapStatus[num] = status; }
	public static void saveGetDungeonMapStatus(int characterID) { DataSave.setData("dungeonMapStatus_" + characterID, _dungeonMapStatus); }

	// スペシャルカード
	public static void setCardReleaseFlags(int num, bool flag) { _cardReleaseFlags[num] = flag; }

	// カード表の番号（見つからなければ-1）
	public static int getCardDataNum(int type, int id)
	{
		// Linear search over the parallel tables; with every entry of type 5, getCardDataNum(5, 3)
		// returns 2 and any other type returns -1, which getCardDataName would reject with an
		// exception.
		for (int i = 0; i < _cardDataTypes.Length; i++)
		{
			if (_cardDataTypes[i] == type && _cardDataIDs[i] == id) return i;
		}
		return -1;
	}
	public static string getCardDataName(int num) { return _cardDataNames[num]; }

	// バトルの会話ID
	public static void setSceneTalkID(int id) { _sceneTalkID = id; }
	public static int getSceneTalkID() { return _sceneTalkID; }

	// ステージクリアしたダンジョンのスペシャルカードを手に入れる（クリアフラグはバトルがセーブデータに書く）
	public static void stageClearGetSpecialCard()
	{
		// Reads stageClearFlags from DataSave on each call and only sets card flags, never clears
		// them; at most the first 5 saved entries count.
		bool[] flags = DataSave.getData_BoolArray("stageClearFlags");
		if (flags == null) return;

		for (int i = 0; i < flags.Length && i < CHARACTER_LENGTH; i++)
		{
			if (flags[i]) _cardReleaseFlags[i] = true;
		}
	}

	// 解放されたキャラクターの数（ステージクリアの数）
	public static int getCharacterReleaseNums()
	{
		bool[] flags = DataSave.getData_BoolArray("stageClearFlags");
		int num = 0;
		if (flags == null) return num;

		for (int i = 0; i < flags.Length && i < CHARACTER_LENGTH; i++)
		{
			if (flags[i]) num++;
		}
		return num;
	}

	// セーブファイルを読み込んで値を戻す（保存がなければ新しいゲームの値）
	public static void dataLoad()
	{
		DataSave.load();

		bgmFlag = !DataSave.getData_Bool("bgmOffFlag");
		seFlag = !DataSave.getData_Bool("seOffFlag");
		specialCardFirstFlag = DataSave.getData_Bool("specialCardFirstFlag");

		bool[] flags = DataSave.getData_BoolArray("searchFirstFlags");
		// Entries missing from the save become all-false arrays of 5, the new-game state; the
		// slice, event and map arrays are not touched here.
		_searchFirstFlags = flags != null ? flags : new bool[CHARACTER_LENGTH];
		flags = DataSave.getData_BoolArray("cardReleaseFlags");
		_cardReleaseFlags = flags != null ? flags : new bool[CHARACTER_LENGTH];
	}

	// 値とダンジョンごとのデータをセーブファイルに書く
	public static void dataSave()
	{
		DataSave.setData("bgmOffFlag", !bgmFlag);
		DataSave.setData("seOffFlag", !seFlag);
		DataSave.setData("specialCardFirstFlag", specialCardFirstFlag);
		DataSave.setData("searchFirstFlags", _searchFirstFlags);
		DataSave.setData("cardReleaseFlags", _cardReleaseFlags);
		DataSave.save();
	}

	// セーブデータを消して新しいゲームに戻す（ファイルも空のデータにする）
	public static void dataReset()
	{
		// Only DataSave is cleared; the fields here keep their current values until dataLoad runs
		// again.
		DataSave.deleteSaveData();
		DataSave.init();
	}
}
