/*
 * A field-name banner. The background fades in over 0.4 s, then the text (and optional piece
 * image) shows for _delay seconds, after which everything fades out and the stored callback runs.
 * The steps are chained through iTween oncomplete names: setComplete, then endText, then complete.
 * Starting new text stops the running chain, so a newer message replaces one in progress and only
 * the last callback is kept.
 */
using UnityEngine;

[System.Serializable]
public class DungeonFieldName : MonoBehaviour {
	private UnityEngine.UI.Image _image;
	private UnityEngine.UI.Text _text;
	private UnityEngine.UI.Image _piece;
	
	private Boo.Lang.ICallable _func;
	
	private float _delay;
	private string _tmpStr;
	//============================================================
	// 初期化
	//============================================================
	public DungeonFieldName() {
		_delay = 3;
	}
	public void Awake(){
		_image = (UnityEngine.UI.Image) GetComponent("Image");
		_text = (UnityEngine.UI.Text) transform.Find("Text").GetComponent("Text");
		_piece = (UnityEngine.UI.Image) transform.Find("Piece").GetComponent("Image");

		// Background and piece start fully transparent, and the piece starts inactive.
		var colorA = _image.color;
		colorA.a = 0;
		_image.color = colorA;
		
		var colorB = _piece.color;
		colorB.a = 0;
		_piece.color = colorB;

		// setText leaves the piece inactive, so only setText_piece shows it.
		_piece.gameObject.SetActive(false);
	}
	//============================================================
	// 表示時間の設定
	//============================================================
	public void setDelay(float num){
		_delay = num;
	}
	//============================================================
	// 表示開始
	//============================================================
	public void setText(string str, Boo.Lang.ICallable func){
		var colorA = _image.color;
		colorA.a = 0;
		_image.color = colorA;
		
		var colorB = _piece.color;
		colorB.a = 0;
		_piece.color = colorB;
		
		_func = func;
		// The text is held back here and written only after the fade-in finishes.
		_tmpStr = str;
		
		iTween.Stop(gameObject);
		iTween.ValueTo( gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.4f, "onupdate", "setAlpha", "oncomplete", "setComplete"));
	}
	public void setText_piece(string str, int pieceID, Boo.Lang.ICallable func){
		var colorA = _image.color;
		colorA.a = 0;
		_image.color = colorA;

		_piece.gameObject.SetActive(true);

		var colorB = _piece.color;
		colorB.a = 0;
		_piece.color = colorB;
		
		_func = func;
		_tmpStr = str;

		// Loads every sprite sliced from the current character's sheet and picks the one at index
		// pieceID.
		_piece.sprite = Resources.LoadAll<Sprite>("スライスイメージ_" + Common.getCharacterID() + "_石差分")[pieceID];

		iTween.Stop(gameObject);
		iTween.ValueTo( gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.4f, "onupdate", "setAlpha", "oncomplete", "setComplete"));
	}
	protected void setComplete(){
		_text.text = _tmpStr;

		var colorB = _piece.color;
		colorB.a = 1;
		_piece.color = colorB;
		iTween.Stop(gameObject);
		// A zero-time MoveTo with a delay works as a timer: endText runs _delay seconds later (3
		// by default).
		iTween.MoveTo(gameObject, iTween.Hash("time", 0, "delay", _delay, "oncomplete", "endText")); 
	}
	//============================================================
	// 表示終了
	//============================================================
	public void endText(){
		_text.text = string.Empty;

		var colorB = _piece.color;
		colorB.a = 0;
		_piece.color = colorB;

		_piece.gameObject.SetActive(false);

		// Fades the background from 1 to 0, and the callback runs only after the fade-out.
		iTween.ValueTo( gameObject, iTween.Hash("from", 1, "to", 0, "time", 0.4f, "onupdate", "setAlpha", "oncomplete", "complete"));
	}
	//============================================================
	// アルファ値だけ処理
	//============================================================
	protected void setAlpha(float a){
		// Only the background alpha is animated. The piece alpha jumps between 0 and 1.
		var colorA = _image.color;
		colorA.a = a;
		_image.color = colorA;
	}
	//============================================================
	// 完了時の処理
	//============================================================
	protected void complete(){
		if(_func != null){
			_func.Call(new object[0]);
		}
	}
}
