/*
 * Runs the main menu. It applies the saved sound settings, hides the config dialog and the map,
 * and greets the player with a line in the speech window. Button handlers slide the map down,
 * cycle hint lines, edit and save the BGM, SE and special-card-first options through Common, reset
 * saved data, or record a chosen point as the character ID. Every scene change goes through
 * fadeOutSceneChange, which shows the blocking and fade images, fades out and then loads the next
 * scene.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Boo.Lang;

[Serializable]
public class SceneMain : MonoBehaviour {
	private GameObject _map;
	private SerifWindow _serifWindow;
	private GameObject _searchPoint;
	private GameObject _config;
	private GameObject _yesOrNo;
	private String[] _serifTexts;
	private String[] _serifSubImages;
	private int _serifCount;
	private int _selectID;
	public AudioMixer _audioMixer;
	private AudioSource _audioSource_Click;
	
	public virtual void Awake() {
		
		Common.init();
		Common.stageClearGetSpecialCard();

		_serifTexts = new String[6];
		_serifTexts[0] = "同色どうしの３と２ペアを作るより同色の４ペアや５ペアを作る方が強いんだよ！";
		_serifTexts[1] = "わたしの顔ツルツルスベスベでしょう？";
		_serifTexts[2] = "数字が連番になると得点がアップするよ！";
		_serifTexts[3] = "石像になって永遠に美しさを保てるってロマンチックですよねぇー！わたしはご遠慮しておきますけど！";
		_serifTexts[4] = "迷路の中に凄い効果のカードがあるのでちゃんと確認して行こうね！";
		_serifTexts[5] = "あはは！君おもしろいね！";

		// Keep one entry per line in _serifTexts, because characterSerif indexes both arrays with
		// the same counter.
		_serifSubImages = new String[6];
		_serifSubImages[0] = string.Empty;
		_serifSubImages[1] = string.Empty;
		_serifSubImages[2] = string.Empty;
		_serifSubImages[3] = string.Empty;
		_serifSubImages[4] = string.Empty;
		_serifSubImages[5] = string.Empty;
	
	}
	
	public virtual void Start() {

		if(Common.bgm && !Common.bgm.isPlaying) Common.bgm.Play();
		// Mixer levels are reapplied from the saved flags on each menu start;
		// buttonOptionCloseClick uses the same flag-to-level pairing.
		if(!Common.bgmFlag) _audioMixer.SetFloat("BGMVolume", -80);
		else _audioMixer.SetFloat("BGMVolume", 0);
		if(!Common.seFlag) _audioMixer.SetFloat("SEVolume", -80);
		else _audioMixer.SetFloat("SEVolume", 0);
		
		Transform canvas = GameObject.Find("Canvas").transform;
		_audioSource_Click = (AudioSource)GameObject.Find("SE/Click").GetComponent(typeof(AudioSource));
		_yesOrNo = canvas.Find("Config/SaveReset").gameObject;
		_yesOrNo.SetActive(false);
		_config = canvas.Find("Config").gameObject;
		_config.SetActive(false);
		_map = canvas.Find("Map").gameObject;
		// The map starts 420 units above its layout position and hidden, and buttonClick_MapDown
		// slides it back. For example, a layout y of 100 is stored as 520 and later dropped back
		// to 100.
		_map.transform.position = new Vector3(_map.transform.position.x, _map.transform.position.y + 420, _map.transform.position.z);
		_map.SetActive(false);
		
		_serifWindow = (SerifWindow)canvas.Find("SerifWindow").gameObject.GetComponent(typeof(SerifWindow));
		_serifWindow.setVisible(true);
		_serifWindow.setTextAnimation("何をしようかな。", 1, string.Empty, null);

		
	}

	public virtual void buttonClick_MapDown() {
		_serifWindow.setTextAnimation("どこに行こうかな？", 1, string.Empty, null);
		// Only the first click animates, because the map stays active afterwards; the prompt line
		// is still set on every click.
		if(!_map.activeSelf) {
			playSe_Click();
			_map.SetActive(true);
			int point = (int)(_map.transform.position.y - 420);
			iTween.MoveTo(_map, iTween.Hash("time", 1, "y", point));
			// A move with no target on this object acts as a 1.05 second timer, just past the 1
			// second map slide, so Film is hidden after the map has landed.
			iTween.MoveTo(gameObject, iTween.Hash("time", (1 + 0.05f), "oncomplete", "buttonClick_MapDownComp"));		
		}
	}
	
	public virtual void buttonClick_MapDownComp() {
		GameObject.Find("Film").SetActive(false);
	}
	
	public virtual void buttonCollectionClick() {
		playSe_Click();
		fadeOutSceneChange("ScenePictureBook");
	}
	
	public virtual void buttonDeckClick() {
		playSe_Click();
		fadeOutSceneChange("SceneDeck");
	}

	public virtual void buttonOptionClick() {
		playSe_Click();
		
		_config.SetActive(true);

		// The toggles are brought in line with the stored flags each time the dialog opens.
		if(Common.bgmFlag) ((ButtonSelect)_config.transform.Find("MainWin/SelectButton_BGM").GetComponent(typeof(ButtonSelect))).onClick();
		else ((ButtonSelect)_config.transform.Find("MainWin/SelectButton_BGM").GetComponent(typeof(ButtonSelect))).offClick();
		if(Common.seFlag) ((ButtonSelect)_config.transform.Find("MainWin/SelectButton_SE").GetComponent(typeof(ButtonSelect))).onClick();
		else ((ButtonSelect)_config.transform.Find("MainWin/SelectButton_SE").GetComponent(typeof(ButtonSelect))).offClick();
		
		// The special-card-first option is offered only once every character is released.
		// Otherwise it is hidden and switched off, and buttonOptionCloseClick still reads that
		// hidden toggle back into the flag.
		if(Common.getCharacterReleaseNums() >= Common.getCharacterLength()) {
			
			_config.transform.Find("MainWin/Option").gameObject.SetActive(true);
			_config.transform.Find("MainWin/SelectButton_SpecialCardFirst").gameObject.SetActive(true);

			if(Common.specialCardFirstFlag) ((ButtonSelect)_config.transform.Find("MainWin/SelectButton_SpecialCardFirst").GetComponent(typeof(ButtonSelect))).onClick();
			else ((ButtonSelect)_config.transform.Find("MainWin/SelectButton_SpecialCardFirst").GetComponent(typeof(ButtonSelect))).offClick();
			
		}else {
			_config.transform.Find("MainWin/Option").gameObject.SetActive(false);
			_config.transform.Find("MainWin/SelectButton_SpecialCardFirst").gameObject.SetActive(false);
			((ButtonSelect)_config.transform.Find("MainWin/SelectButton_SpecialCardFirst").GetComponent(typeof(ButtonSelect))).offClick();
		}
		
	}
	
	public virtual void buttonOptionSaveDeleteClick() {
		playSe_Click();
		_yesOrNo.SetActive(true);
	}
	
	public virtual void buttonOptionSaveDeleteYesClick() {
		playSe_Click();
		Common.dataReset();
		Common.dataLoad();
		fadeOutSceneChange("SceneStart");
	}
	
	public virtual void buttonOptionSaveDeleteNoClick() {
		playSe_Click();
		((ButtonSetting_OnMouse)_yesOrNo.transform.Find("Win/YesButton").GetComponent(typeof(ButtonSetting_OnMouse))).mouseExit();
		((ButtonSetting_OnMouse)_yesOrNo.transform.Find("Win/NoButton").GetComponent(typeof(ButtonSetting_OnMouse))).mouseExit();
		_yesOrNo.SetActive(false);
	}
	
	public virtual void buttonOptionCloseClick() {
		playSe_Click();
		
		// The flags are taken from the toggle states and saved, and only then applied to the
		// mixer.
		Common.bgmFlag = ((ButtonSelect)_config.transform.Find("MainWin/SelectButton_BGM").GetComponent(typeof(ButtonSelect))).getOnFlag();
		Common.seFlag = ((ButtonSelect)_config.transform.Find("MainWin/SelectButton_SE").GetComponent(typeof(ButtonSelect))).getOnFlag();
		Common.specialCardFirstFlag = ((ButtonSelect)_config.transform.Find("MainWin/SelectButton_SpecialCardFirst").GetComponent(typeof(ButtonSelect))).getOnFlag();
		Common.dataSave();

		if(Common.bgmFlag) _audioMixer.SetFloat("BGMVolume", 0);
		else _audioMixer.SetFloat("BGMVolume", -80);
		if(Common.seFlag) _audioMixer.SetFloat("SEVolume", 0);
		else _audioMixer.SetFloat("SEVolume", -80);
		
		_config.SetActive(false);
	}
	
	public virtual void buttonEndClick() {
		Common.dataSave();
		// Saves first because Application.Quit ends the player; the quit call has no effect in the
		// editor.
		Application.Quit();
	}
	
	public virtual void pointSelect(int id) {
		playSe_Click();
		_serifWindow.setText(string.Empty);
		_selectID = id;
		Common.setCharacterID(_selectID);
		fadeOutSceneChange("SceneSearch");
	}
	
	
	public virtual void characterSerif() {
		_serifWindow.setCharacterSubImage(1, _serifSubImages[_serifCount]);
		_serifWindow.setTextAnimation(_serifTexts[_serifCount], 1, string.Empty, null);
		// The counter wraps to 0 after the last line. For example, with six lines, index 5 is
		// shown and the count goes from 6 back to 0.
		_serifCount++;
		if(_serifTexts.Length == _serifCount) _serifCount = 0;
	}
	
	public virtual void fadeOutSceneChange(string name) {
		Transform canvas = GameObject.Find("Canvas").transform;
		// The scene is loaded only in the fade-out callback, after BlockImage and EffectFilm have
		// been shown.
		canvas.Find("BlockImage").gameObject.SetActive(true);
		GameObject.Find("Canvas").transform.Find("EffectFilm").gameObject.SetActive(true);
		((EffectFilm)GameObject.Find("Canvas").transform.Find("EffectFilm").gameObject.GetComponent(typeof(EffectFilm))).fadeOut(new CallableAction(delegate() {
			// Only the move to SceneSearch stops the BGM; the other scenes keep it playing.
			if(name == "SceneSearch") Common.bgm.Stop();
			SceneManager.LoadScene(name);
		}));
	}
	
	public virtual void playSe_Click() {
		if(_audioSource_Click) _audioSource_Click.Play();
	}
	
	public virtual void Main(){}
}
