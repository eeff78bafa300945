/*
 * Drives an Image overlay through iTween value tweens: fades to or from black, a coloured flash,
 * and a black panel sliding across. iTween calls setAlpha, setX, _imageSlideMove and completeFunc
 * by name, so those names must stay as they are. Each effect stores the caller's callbacks in
 * fields. completeFunc runs the stored callback after first deciding whether the overlay blocks
 * input. _time sets each effect's length and is read when the effect starts.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class EffectFilm : MonoBehaviour
{
	Image _image;
	float _time;
	Boo.Lang.ICallable _halfFunc;
	Boo.Lang.ICallable _completeFunc;


	public EffectFilm()
	{
		// Default effect length in seconds; setTime changes it only for effects started
		// afterwards.
		this._time = 0.5f;
	}
	
	/// <summary>
	/// 常に行う処理
	/// </summary>
	public virtual void Awake ()
	{
		this._image = GetComponent<Image>();
		// Starts click-through so a fresh overlay does not block input underneath.
		this._image.raycastTarget = false;
	}
	

	/// <summary>
	/// カラーの設定
	/// </summary>
	public virtual void setColor (int r, int g, int b)
	{
		int red = r;
		UnityEngine.Color color = this._image.color;
		// Takes 0–255 channel values and scales them to Unity's 0–1 range, e.g. 185 becomes about
		// 0.725.
		color.r = red / 255f;
		this._image.color = color;
		
		int green = g;
		UnityEngine.Color color1 = this._image.color;
		color1.g = green / 255f;
		this._image.color = color1;
		
		int blue = b;
		UnityEngine.Color color2 = this._image.color;
		color2.b = blue / 255f;
		this._image.color = color2;
	}
	

	/// <summary>
	/// アルファの設定
	/// </summary>
	public virtual void setAlpha (float a)
	{
		float alpha = a;
		UnityEngine.Color color = this._image.color;
		color.a = alpha;
		this._image.color = color;
	}
	

	/// <summary>
	/// エフェクトの時間の設定
	/// </summary>
	public virtual void setTime (float num)
	{
		this._time = num;
	}
	

	/// <summary>
	/// X座標を動かす
	/// </summary>
	public virtual void setX (float x)
	{
		float _x = x;
		UnityEngine.Vector3 localPosition = this._image.transform.localPosition;
		localPosition.x = _x;
		this._image.transform.localPosition = localPosition;
	}
	

	/// <summary>
	/// エフェクト終了時に行う関数
	/// </summary>
	public virtual void completeFunc ()
	{
		float a = this._image.color.a;
		// Exact compare on alpha: only a fully transparent overlay lets clicks through, so after
		// fadeOut reaches 1 the film blocks input until a later effect ends at 0.
		if(a == 0)
		{
			this._image.raycastTarget = false;
		}
		else
		{
			this._image.raycastTarget = true;
		}

		if(this._completeFunc != null)
		{
			this._completeFunc.Call(new object[]{});
		}
	}
	

	/// <summary>
	/// フェードイン(真っ暗から透明に)
	/// </summary>
	public virtual void fadeIn (Boo.Lang.ICallable func)
	{
		this.setColor(0, 0, 0);
		
		int alpha = 1;
		UnityEngine.Color color = this._image.color;
		color.a = alpha;
		this._image.color = color;
		
		this._completeFunc = func;
		// Tweens alpha from 1 to 0 over _time; the stored callback fires from completeFunc when
		// the tween ends.
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 1, "to", 0, "time", this._time, "onupdate", "setAlpha", "oncomplete", "completeFunc"));
	}
	

	/// <summary>
	/// フェードアウト(透明から真っ暗に)
	/// </summary>
	public virtual void fadeOut (Boo.Lang.ICallable func)
	{
		this.setColor(0, 0, 0);
		
		int alpha = 0;
		UnityEngine.Color color = this._image.color;
		color.a = alpha;
		this._image.color = color;
		
		this._completeFunc = func;
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", this._time, "onupdate", "setAlpha", "oncomplete", "completeFunc"));
	}


	/// <summary>
	/// 石化後のダメージ演出
	/// </summary>
	public virtual void stoneFlashEffect ()
	{
		this.setColor(255, 0, 185);
		
		int alpha = 1;
		UnityEngine.Color color = this._image.color;
		color.a = alpha;
		this._image.color = color;
		
		// Cleared so a callback left from an earlier fade or slide does not run when this flash
		// ends.
		this._completeFunc = null;
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 1, "to", 0, "time", this._time, "onupdate", "setAlpha", "oncomplete", "completeFunc"));
	}


	/// <summary>
	/// 画像をスライドで通り過ぎる演出
	/// </summary>
	public virtual void imageSlideMove (Boo.Lang.ICallable halfFunc, Boo.Lang.ICallable completeFunc)
	{
		//まっくろ画像をSETし、
		this.setColor(0, 0, 0);
		
		int alpha = 1;
		UnityEngine.Color color = this._image.color;
		color.a = alpha;
		this._image.color = color;

		this._halfFunc = halfFunc;
		this._completeFunc = completeFunc;

		// The first leg moves the image from x 1280 to 0 in half of _time, and the second leg in
		// _imageSlideMove takes the other half, e.g. _time 0.5 gives two 0.25 s legs.
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 1280, "to", 0, "time", this._time * 0.5f, "onupdate", "setX", "oncomplete", "_imageSlideMove"));
	}


	protected virtual void _imageSlideMove ()
	{
		if(this._halfFunc != null)
		{
			// halfFunc runs while the image sits at x 0, before it slides on to -1280.
			this._halfFunc.Call(new object[]{});
		}	
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", -1280, "time", this._time * 0.5f, "onupdate", "setX", "oncomplete", "completeFunc"));
	}
}
