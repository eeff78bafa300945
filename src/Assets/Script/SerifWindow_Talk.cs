/*
 * Drives a branching dialogue shown in a SerifWindow on the same object. setData loads a text
 * resource, splits it into entries and fills parallel arrays indexed by entry position, then
 * starts playback. Each serifWindowClick either completes the running text animation or shows the
 * entry at _effectCount. An entry with choices shows question buttons once its text animation
 * ends, and buttonClick jumps to the chosen entry; other entries advance through _nextIDs. An
 * index of -1 or past the data ends the talk through endFunc, so init must run before setData,
 * which sizes the choice columns by the buttons init found.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

[System.Serializable]
public class SerifWindow_Talk : MonoBehaviour
{
	//------------------
	//インスペクターから変更していい値
	//------------------
	public int _buttonY;
	/// <summary>
	/// Vertical gap between choice buttons; buttonPositionY offsets the first button from _buttonY
	/// by a multiple of it and steps each later one down by it.
	/// </summary>
	public int _buttonMarginY = 80;



	//------------------
	//プライベート変数
	//------------------
	private AudioSource _audioSource;
	private SerifWindow _serifWindow;
	/// <summary>
	/// Index of the next entry to show, or, while choices are up, of the entry that asked them; -1
	/// or any value not below the entry count ends the talk on the next click.
	/// </summary>
	private int _effectCount;
	/// <summary>
	/// True while choice buttons are shown; it blocks serifWindowClick until buttonClick clears it.
	/// </summary>
	private bool _effectFlag;
	/// <summary>
	/// Set by setData and cleared by endFunc; no click or choice is handled while it is false.
	/// </summary>
	private bool _inputFlag;

	private Image _characterSubBody;

	private GameObject _buttonQuestionCursor;
	private GameObject[] _buttonQuestions;
	/// <summary>
	/// Zero-based index of the hovered choice, written by buttonEnter and read by buttonClick.
	/// </summary>
	private int _buttonQuestionCursorNum;

	private System.Action _endFunc;
	/// <summary>
	/// Speaker line plus two line breaks, put in front of each text so the text starts on the same
	/// line whether or not a name is given.
	/// </summary>
	private string _name = string.Empty;	//nullチェック対策

	//Data
	private int[] _ids;
	/// <summary>
	/// All data arrays share one index, the entry's position in the file; nextID values and choice
	/// targets are such positions, not the values kept in _ids.
	/// </summary>
	private int[] _nextIDs;
	private int[] _characterIDs;
	private string[] _names;
	private string[] _texts;
	/// <summary>
	/// Rows are entries, columns are button slots; -1 in a slot means that choice is not shown, and
	/// -1 in slot 0 means the entry has no choices.
	/// </summary>
	private int[,] _questionNextIDs;
	private string[,] _questionTexts;

	private string[] _imageNames;
	private int[] _imageNums;
	private string[] _subImageName;
	private string[] _subBodyImageName;
	private string[] _effects;




	//----------
	//初期化
	//----------
	//INIT
	//
	//初期化関数
	public virtual void init()
	{
		_audioSource = (AudioSource)GetComponent(typeof(AudioSource));
		_serifWindow = (SerifWindow)GetComponent(typeof(SerifWindow));

		//------------------
		//あったデータのみ格納
		//------------------
		var tmp_buttonQuestions = new GameObject[10];
		var tmp_length = 0;
		// Looks up ButtonQuestion1 to ButtonQuestion10 and packs the ones found to the front, so
		// with 1, 2 and 4 present the array holds those three in that order and its length sets
		// the number of choice columns.
		for(var i = 0; i < tmp_buttonQuestions.Length; i++)
		{
			var name = "Buttons/ButtonQuestion"+(i+1);
			if(transform.Find(name))
			{
				tmp_buttonQuestions[tmp_length] = transform.Find(name).gameObject;
				tmp_length++;
			}
		}
		_buttonQuestions = new GameObject[tmp_length];
		for(var i = 0; i < tmp_length; i++)
		{
			_buttonQuestions[i] = tmp_buttonQuestions[i];
			_buttonQuestions[i].SetActive(false);
		}

		_buttonQuestionCursor = transform.Find("Buttons/Cursor").gameObject;
		_buttonQuestionCursor.SetActive(false);

		_characterSubBody = ((Image)transform.Find("Characters/Character_1/SubBody").GetComponent(typeof(Image)));
		_characterSubBody.gameObject.SetActive(false);

		//------------------
		//初期化
		//------------------
		_serifWindow.setCharacter(2, "Character_player");
		_serifWindow.setName(string.Empty);
		_serifWindow.setText(string.Empty);
		_effectCount = 0;
		_effectFlag = false;
		_inputFlag = false;

		_serifWindow.endTextAnimation();
	}
	//SERIF WINDOW CLICK
	//
	//会話を進める関数
	public virtual void serifWindowClick()
	{
		// Clicks do nothing before setData, after the talk has ended, or while choices wait for
		// buttonClick.
		if(_inputFlag == true && !_effectFlag)
		{
			// A click during a running text animation only completes it; the next click moves on.
			// Otherwise an index in range shows that entry, and -1 or an index past the end ends
			// the talk.
			if(!_serifWindow.textAnimationFlag())
			{
				//データの取得
				if(_effectCount < _texts.Length && _effectCount != -1)
				{
					//_nameに発言者を格納
					if(_names[_effectCount] != string.Empty)
						_name = _names[_effectCount] + "\n\n";
					else
						_name = "\n\n";
					//発言者の画像を変更
					if(_imageNames[_effectCount] != string.Empty)
						_serifWindow.setCharacterImage(_characterIDs[_effectCount], _imageNames[_effectCount], 0);
					
					//サブイメージを変更
					if(!string.IsNullOrEmpty(_subImageName[_effectCount]))//null check
						_serifWindow.setCharacterSubImage(_characterIDs[_effectCount], _subImageName[_effectCount]);

					//サブ背景画像を変更
					if(_characterIDs[_effectCount] == 1 && !string.IsNullOrEmpty(_subBodyImageName[_effectCount]))	//特殊処理
					{
						//アクティブにして表示
						_characterSubBody.gameObject.SetActive(true);
						// Sets the speaker's sub body layer to full brightness one channel at a
						// time, leaving alpha as it was; only character 1 uses this layer.
						var color = _characterSubBody.color;
						color.r = 1;
						_characterSubBody.color = color;
						color = _characterSubBody.color;
						color.g = 1;
						_characterSubBody.color = color;
						color = _characterSubBody.color;
						color.b = 1;
						_characterSubBody.color = color;

						// Both an empty name and the literal text "null" from the file hide the
						// layer.
						if(_subBodyImageName[_effectCount] != string.Empty && _subBodyImageName[_effectCount] != "null")
						{
							// Only the first sprite of the named resource is used; if none loads,
							// the previous sprite stays.
							if(_characterSubBody && Resources.LoadAll<Sprite>(_subBodyImageName[_effectCount]).Length > 0)
								_characterSubBody.sprite = Resources.LoadAll<Sprite>(_subBodyImageName[_effectCount])[0];
						}
						else	//背景画像が設定されていないならアクティブをfalse
						{
							_characterSubBody.gameObject.SetActive(false);
						}
					}
					//サブ背景画像のみ薄く (特殊処理)
					else if(_characterSubBody.gameObject.activeSelf == true)
					{
						// When another character speaks while the layer is visible, it is dimmed
						// to half brightness rather than hidden.
						var color = _characterSubBody.color;
						color.r = 0.5f;
						_characterSubBody.color = color;
						color = _characterSubBody.color;
						color.g = 0.5f;
						_characterSubBody.color = color;
						color = _characterSubBody.color;
						color.b = 0.5f;
						_characterSubBody.color = color;
					}
					//questionがある場合は表示後に選択肢を出す
					if(_questionNextIDs[_effectCount, 0] != -1)	//question
					{
						// The callback runs after the text animation: it sets _effectFlag, hides
						// the next icon, shows each button whose slot target is not -1 with its
						// text, and counts them for buttonPositionY. _effectCount is left on this
						// entry so buttonClick can read its targets.
						_serifWindow.setTextAnimation(_name + _texts[_effectCount], _characterIDs[_effectCount], _effects[_effectCount], new CallableAction(() => {
							_effectFlag = true;
							_serifWindow.setNextIconEnabled(false);
							_buttonQuestionCursor.SetActive(true);
							//------------------
							//選択肢の表示
							//------------------
							//選択肢のテキスト挿入, 選択肢数
							var num = 0;
							var length = _buttonQuestions.Length;
							var i = 0;
							while(i < length)
							{
								if(_questionNextIDs[_effectCount, i] != -1)//question
								{
									_buttonQuestions[i].SetActive(true);
									((Text)_buttonQuestions[i].transform.Find("Text").GetComponent(typeof(Text))).text = _questionTexts[_effectCount, i];
									num++;
								}
								i = i +1;
							}
							//選択肢数から各々のYを決定して表示
							buttonPositionY(num);
						}));
					}
					//質問でない場合のみここに通る
					else
					{
						// With no callback, _effectCount moves to the nextID at once, so a nextID
						// of -1 makes the following click end the talk.
						_serifWindow.setTextAnimation(_name + _texts[_effectCount], _characterIDs[_effectCount], _effects[_effectCount], null);
						_effectCount = _nextIDs[_effectCount];
					}
				}
				else	//終了
				{
					// Reached when _effectCount is -1 or not below the entry count.
					endFunc();
				}
			}
			else
			{
				_serifWindow.endTextAnimation();
			}
		}
	}
	//SET DATA
	//
	//Dataの格納関数
	//テキストファイルを受け取り、分割して格納する関数
	//下にあるsetParamも参照してください
	public virtual void setData(string name)
	{
		//------------------
		//データの初期化
		//------------------
		var textAsset = Resources.Load(name) as TextAsset;
		// Entries are separated by '}'; this first pass counts pieces longer than two characters
		// to size every array, with as many choice columns as init found buttons.
		var text = textAsset.text.Split("}"[0]);
		var tmp_id = 0;
		var l = text.Length;
		for(var i = 0; i < l; i++)
		{
			if(text[i].Length > 2)	//空でない場合のみ数える
				tmp_id++;
		}
		_ids = new int[tmp_id];
		_nextIDs = new int[tmp_id];
		_characterIDs = new int[tmp_id];

		_names = new string[tmp_id];
		_texts = new string[tmp_id];

		_questionNextIDs = (int[,])System.Array.CreateInstance(typeof(int), tmp_id, _buttonQuestions.Length);
		_questionTexts = (string[,])System.Array.CreateInstance(typeof(string), tmp_id, _buttonQuestions.Length);

		_imageNames = new string[tmp_id];
		_imageNums = new int[tmp_id];
		_subImageName = new string[tmp_id];
		_subBodyImageName = new string[tmp_id];
		_effects = new string[tmp_id];



		//------------------
		//データの格納
		//------------------
		var lineNum = 0;
		// Only pieces holding a lowercase letter are parsed, each taking the next entry index
		// lineNum.
		for(var i = 0; i < text.Length; i++)
		{
			//データがあるなら処理
			if(Regex.IsMatch(text[i], "[a-z]"))
			{
				//改行で分割して格納準備
				var strings = text[i].Replace("\t", string.Empty).Replace("{", string.Empty).Split("\n"[0]);
				var tmp = 0;
				var tmp_text = string.Empty;
				var length = strings.Length;
				var j = 0;
				for(j = 0; j < length; j++)
				{
					// Carriage returns and form feeds are stripped so keys and values compare
					// exactly.
					strings[j] = strings[j].Replace("\r", string.Empty).Replace("\u000C", string.Empty);

					//[ ～ ] で複数行にまたがるデータは1行にまとめる
					if(tmp_text != string.Empty && Regex.IsMatch(strings[j], "[0-9]:"))
					{
						// A line with '[' starts a list; each following line with a digit before a
						// colon is appended with a trailing comma and blanked, and the ']' line
						// closes it, writing the joined list back in place of the '[' line. Lines
						// "question:[", "1:Yes", "2:No" and "]" become "question:[1:Yes,2:No,]".
						tmp_text = tmp_text + strings[j] + ",";
						strings[j] = string.Empty;
					}
					else if(Regex.IsMatch(strings[j], "\\["))
					{
						tmp = j;
						tmp_text = strings[j];
					}
					else if(Regex.IsMatch(strings[j], "\\]"))
					{
						strings[tmp] = tmp_text + strings[j];
						strings[j] = string.Empty;
						tmp_text = string.Empty;
					}
				}
				//格納
				j = 0;
				for(j = 0; j < length; j++)
				{
					// Lines without a lowercase letter, including those blanked by the merge, are
					// skipped.
					if(Regex.IsMatch(strings[j], "[a-z]"))
						setParam(lineNum, strings[j]);
				}
				lineNum++;
			}
		}
		// Enables input and at once shows entry index 0.
		_characterSubBody.enabled = true;
		_inputFlag = true;
		serifWindowClick();
	}
	//SET PARAM
	//
	//ここでファイルに記入されたデータの分割をする
	protected virtual void setParam(int id, string data)
	{
		var tmp = 0;
		var num = 0;
		// The line is split on every colon and only the first two parts are read, so a value keeps
		// only its text up to its own first colon.
		var strings = data.Split(":"[0]);
		if(strings[0] == "id")
		{
			// id and imageNum are stored only when the value holds a digit; otherwise the slot
			// keeps 0.
			if(Regex.IsMatch(strings[1], "[0-9]"))
				_ids[id] = int.Parse(strings[1]);
		}
		else if(strings[0] == "nextID")
		{
			// A nextID with no digit becomes -1, ending the talk after this entry.
			if(Regex.IsMatch(strings[1], "[0-9]"))
				_nextIDs[id] = int.Parse(strings[1]);
			else
				_nextIDs[id] = -1;
		}
		else if(strings[0] == "characterID")
		{
			// characterID is parsed without a check, so a non-numeric value throws a
			// FormatException.
			_characterIDs[id] = int.Parse(strings[1]);
		}
		else if(strings[0] == "name")
		{
			_names[id] = strings[1];
		}
		else if(strings[0] == "text")
		{
			// Each of the four spellings of the br tag becomes a line break.
			_texts[id] = strings[1].Replace("<br/>", "\r\n").Replace("<br />", "\r\n").Replace("<BR />", "\r\n").Replace("<BR/>", "\r\n");
		}
		else if(strings[0] == "question")
		{
			// All slots are reset to -1 first, so unlisted slots stay hidden.
			tmp = _buttonQuestions.Length;
			num = 0;
			while(num < tmp)
			{
				_questionNextIDs[id, num] = -1;
				num++;
			}
			// Works on the whole line, since choices carry their own colons;
			// "question:[1:Yes,2:No,]" becomes "1:Yes,2:No", giving slot 0 target 1 with text Yes
			// and slot 1 target 2 with text No. A list with no colon leaves every slot at -1.
			var text = data.Replace("question:[", string.Empty).Replace(",]", string.Empty);
			if(Regex.IsMatch(text, ":"))
			{
				var strs = text.Split(","[0]);
				tmp = strs.Length;
				num = 0;
				while(num < tmp)
				{
					strings = strs[num].Split(":"[0]);
					_questionNextIDs[id, num] = int.Parse(strings[0]);
					_questionTexts[id, num] = strings[1];
					num = num +1;
				}
			}
		}
		else if(strings[0] == "imageName")
		{
			_imageNames[id] = strings[1];
		}
		else if(strings[0] == "imageNum")
		{
			if(Regex.IsMatch(strings[1], "[0-9]"))
				_imageNums[id] = int.Parse(strings[1]);
		}
		else if(strings[0] == "subImageName")
		{
			_subImageName[id] = strings[1];
		}
		else if(strings[0] == "subBodyImageName")
		{
			_subBodyImageName[id] = strings[1];
		}
		else if(strings[0] == "effect")
		{
			_effects[id] = strings[1];
		}
	}


	//選択肢数から各々の位置を決める
	public virtual void buttonPositionY(int num)
	{
		// Offset of the first button above _buttonY, each later one placed _buttonMarginY lower.
		// With a margin of 80, two choices start at 40, giving _buttonY+40 and _buttonY-40; three
		// start at 120, giving +120, +40 and -40.
		var tmp = num*0.5f;
		if(num%2 == 0)
			tmp *= _buttonMarginY*0.5f;
		else
			tmp *= _buttonMarginY;
		for(var i = 0; i < num; i++)
		{
			var y = _buttonY + tmp;
			var position = _buttonQuestions[i].transform.localPosition;
			position.y = y;
			_buttonQuestions[i].transform.localPosition = position;
			tmp -= _buttonMarginY;
		}
		//先頭に表示して終了
		var a = _buttonQuestions[0].transform.position.y;
		var b = _buttonQuestionCursor.transform.position;
		b.y = a;
		_buttonQuestionCursor.transform.position = b;
	}


	//スキップ処理
	public virtual void skipFunc()
	{
		// Plays the attached sound if an AudioSource is present, then ends the talk.
		if(_audioSource)
			_audioSource.Play();
		endFunc();
	}
	//終了時に呼ばれる関数
	public virtual void endFunc()
	{
		// The end callback runs the same way for a natural end and a skip; with none set, ending
		// only hides the sub body and blocks input.
		_characterSubBody.enabled = false;
		_inputFlag = false;
		if(_endFunc != null)
			_endFunc();
	}
	//終了時に呼ぶ関数を設定
	public virtual void setEndFunc(System.Action func){ _endFunc = func;}

	//どのボタン上にカーソルがあるか
	public virtual void buttonEnter(int num)
	{
		// Buttons pass a 1-based number; the cursor follows the hovered button's world y.
		_buttonQuestionCursorNum = num-1;

		var a = _buttonQuestions[_buttonQuestionCursorNum].transform.position.y;
		var b = _buttonQuestionCursor.transform.position;
		b.y = a;
		_buttonQuestionCursor.transform.position = b;
	}
	//ボタンがクリックされた時(選択肢から次へ進む)
	public virtual void buttonClick()
	{
		if(_inputFlag == true)
		{
			// Completes any animation, follows the chosen slot's target from the asking entry,
			// hides all choices, and shows the target at once through serifWindowClick.
			_serifWindow.endTextAnimation();
			_effectFlag = false;
			_effectCount = _questionNextIDs[_effectCount, _buttonQuestionCursorNum];
			_buttonQuestionCursor.SetActive(false);
			//選択肢を非表示
			var length = _buttonQuestions.Length;
			for(var i = 0; i < length; i++)
			{
				_buttonQuestions[i].SetActive(false);
			}
			//次に移る
			serifWindowClick();
		}
	}
	//serifWindowのインスタンスをゲッター
	public virtual SerifWindow getSerifWindow() { return _serifWindow;}
}
