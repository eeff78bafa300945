/*
 * Highlights a text button on hover and moves a shared cursor beside it, restoring the stored
 * colour on exit.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UI_Button : MonoBehaviour
{
	//------------------
	//インスペクターから変更していい値
	//------------------
	public GameObject _cursor;


	//------------------
	//プライベート変数
	//------------------
	private UnityEngine.UI.Text _text;
	private Color _color;
	



	//----------
	//初期化
	//----------
	//インスタンスの取得と、元のテキストカラーを保存
	public virtual void Awake()
	{
		_text = GetComponent<Text>();
		// Only RGB is stored; these methods never change alpha.
		_color.r = _text.color.r;
		_color.g = _text.color.g;
		_color.b = _text.color.b;
	}

	//エンター
	//
	//マウスが上になった
	public virtual void enter()
	{
		setTextColor(0.9f, 0.9f, 0.9f);
		// The cursor's local y is set 31.5 below the button's local y.
		var y = transform.localPosition.y - 31.5f;
		
		var position = _cursor.transform.localPosition;
		position.y = y;
		_cursor.transform.localPosition = position;
	}

	//エキジット
	//
	//マウスが上から外れた
	public virtual void exit()
	{
		setTextColor(_color.r, _color.g, _color.b);
	}

	//テキストカラー
	//
	//テキストの色を変更する
	public virtual void setTextColor(float r, float g, float b)
	{
		// Sets each channel in turn while keeping the current alpha.
		var color = _text.color;
		color.r = r;
		_text.color = color;
		color = _text.color;
		color.g = g;
		_text.color = color;
		color = _text.color;
		color.b = b;
		_text.color = color;
	}
}
