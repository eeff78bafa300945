/*
 * Plays a short effect with two child sprites, L and R, that both show the sprite loaded for the
 * given character. The two split apart horizontally and then slide back to x 0. A delay-only tween
 * on the root fires complete after 1s to run the caller's callback. stop cancels that and hides
 * everything.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CharacterEfffect : MonoBehaviour
{
	Boo.Lang.ICallable _func;

	GameObject _L;

	GameObject _R;

	bool _effectsStartFlag;

	int _mode;

	float _speed;

	float _count;

	public CharacterEfffect()
	{
		this._speed = 0.01f;
	}

	public virtual void Awake()
	{
		_L = transform.Find("L").gameObject;
		_R = transform.Find("R").gameObject;
		_L.SetActive(false);
		_R.SetActive(false);
	}
	
	public virtual void setAction(int characterID, Boo.Lang.ICallable func)
	{
		(_L.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = Resources.LoadAll<Sprite>("キャラクター_" + characterID + "_完全")[0];
		(_R.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = Resources.LoadAll<Sprite>("キャラクター_" + characterID + "_完全")[0];
		_func = func;
		_mode = 0;
		_speed = 0.5f;
		_effectsStartFlag = true;
		_L.SetActive(true);
		_R.SetActive(true);
		// L and R move in opposite directions for 0.5s, then the delayed tweens return both to x 0
		// over the next 0.5s.
		iTween.MoveTo(_L, iTween.Hash("x", 0.7f, "time", 0.5f, "easeType", "linear"));
		iTween.MoveTo(_R, iTween.Hash("x", -0.7f, "time", 0.5f, "easeType", "linear"));
		iTween.MoveTo(_L, iTween.Hash("x", 0, "time", 0.5f, "delay", 0.5f, "easeType", "linear"));
		iTween.MoveTo(_R, iTween.Hash("x", 0, "time", 0.5f, "delay", 0.5f, "easeType", "linear"));
		// No position is given, so this tween only waits 1s, which matches the end of the return
		// moves.
		iTween.MoveTo(gameObject, iTween.Hash("delay", 1, "oncomplete", "complete"));
	}
	
	public virtual void complete()
	{
		if (_func != null)
		{
			_func.Call(new object[0]);
		}
	}
	
	public virtual void stop()
	{
		// Removing the root tween cancels the pending complete, so the callback does not run after
		// stop.
		iTween.Stop(gameObject);
		_L.SetActive(false);
		_R.SetActive(false);
		gameObject.SetActive(false);
	}
	
	public virtual void Main()
	{
	}
	
}
