/*
 * Drives one card's on-screen animations through iTween chains. Each step names the next method in
 * an "oncomplete" string, so renaming any of these methods silently breaks its chain. Shared
 * fields carry data between steps: _position and _initScale hold the target, _type and _id choose
 * the face sprite, _startFunc runs once when the move starts, and _completeFunc runs when the
 * chain ends. A typical hand-out goes actionHandOut, then _actionHandOut, then actionOpenStart,
 * then actionOpenEnd, then complete.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Card : MonoBehaviour
{
	int _cardID;

	int _type;

	int _id;

	Vector3 _position;

	/// <summary>
	/// Target scale that the flip in actionOpenEnd widens back to after squashing x to 0.
	/// </summary>
	float _initScale;

	Boo.Lang.ICallable _startFunc;

	Boo.Lang.ICallable _completeFunc;

	public Card()
	{
		this._position = default(Vector3);
		this._initScale = 1f;
	}
	
	public virtual void setPosition(float x, float y)
	{
		Vector3 position = transform.position;
		position.x = x;
		transform.position = position;
		position = transform.position;
		position.y = y;
		transform.position = position;
	}
	
	public virtual void setScale(float scale)
	{
		Vector3 localScale = transform.localScale;
		localScale.x = scale;
		transform.localScale = localScale;
		localScale = transform.localScale;
		localScale.y = scale;
		transform.localScale = localScale;
		localScale = transform.localScale;
		// z is kept at 1 so only x and y carry the card's size.
		localScale.z = 1;
		transform.localScale = localScale;
		_initScale = scale;
	}
	
	public virtual void setAlpha(float alpha)
	{
		Color color = (GetComponent(typeof(Image)) as Image).color;
		color.a = alpha;
		(GetComponent(typeof(Image)) as Image).color = color;
	}
	
	public virtual void setCardType(int cardID, int type, int id)
	{
		_cardID = cardID;
		_type = type;
		_id = id;
	}
	
	public virtual void setCardID(int id)
	{
		_cardID = id;
	}
	
	public virtual int getCardID()
	{
		return _cardID;
	}
	
	public virtual int getType()
	{
		return _type;
	}
	
	public virtual int getID()
	{
		return _id;
	}
	
	/// <summary>
	/// Stores the target and callbacks first, because every later step in the chain reads them from
	/// fields.
	/// </summary>
	public virtual void actionHandOut(float x, float y, float scale, float delay, Boo.Lang.ICallable startFunc, Boo.Lang.ICallable completeFunc)
	{
		_startFunc = startFunc;
		_completeFunc = completeFunc;
		_initScale = scale;
		_position.x = x;
		_position.y = y;
		// A zero-time MoveTo with no position acts only as a timer, so _actionHandOut runs after
		// delay seconds while the scale tween runs in parallel.
		iTween.MoveTo(gameObject, iTween.Hash("time", 0, "delay", delay, "oncomplete", "_actionHandOut"));
		iTween.ScaleTo(gameObject, iTween.Hash("x", _initScale, "y", _initScale, "time", 0.1f, "delay", delay, "easeType", "linear"));
	}
	
	public virtual void _actionHandOut()
	{
		if (_startFunc != null)
		{
			_startFunc.Call(new object[0]);
			// Cleared after the call so the start callback fires once, even if another chain
			// reaches this point later.
			_startFunc = null;
		}
		// After the 0.8s move, actionOpenStart flips the card face up.
		iTween.MoveTo(gameObject, iTween.Hash("position", _position, "time", 0.8f, "oncomplete", "actionOpenStart"));
	}
	
	/// <summary>
	/// Moves the card to (x, y) over 0.4s and then squashes it away in _actionDeletet. The start
	/// callback fires from __actionDeletet, when the 0.1s shrink to 0.7 finishes, which is delay +
	/// 0.1s after the call.
	/// </summary>
	public virtual void actionDeletet(float x, float y, float delay, Boo.Lang.ICallable startFunc)
	{
		float moveTime = 0.4f;
		float moveDelay = delay;
		_startFunc = startFunc;
		_position.x = x;
		_position.y = y;
		iTween.MoveTo(gameObject, iTween.Hash("position", _position, "time", moveTime, "delay", moveDelay, "oncomplete", "_actionDeletet"));
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0.7f, "y", 0.7f, "time", 0.1f, "delay", moveDelay, "easeType", "linear", "oncomplete", "__actionDeletet"));
	}
	
	public virtual void __actionDeletet()
	{
		if (_startFunc != null)
		{
			_startFunc.Call(new object[0]);
			_startFunc = null;
		}
	}
	
	/// <summary>
	/// Same move and squash as actionDeletet but with no callback, and it sets _initScale to 0.8.
	/// </summary>
	public virtual void actionEnemyDeletet(float x, float y, float delay)
	{
		float moveTime = 0.4f;
		float moveDelay = delay;
		_initScale = 0.8f;
		_position.x = x;
		_position.y = y;
		iTween.MoveTo(gameObject, iTween.Hash("position", _position, "time", moveTime, "delay", moveDelay, "oncomplete", "_actionDeletet"));
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0.7f, "y", 0.7f, "time", 0.1f, "delay", moveDelay, "easeType", "linear"));
	}
	
	/// <summary>
	/// Scales x to 0 only, so the card vanishes edge-on and keeps its y scale.
	/// </summary>
	public virtual void _actionDeletet()
	{
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0, "time", 0.1f, "easeType", "linear"));
	}
	
	/// <summary>
	/// Works like actionHandOut, but the chain ends at complete without flipping the card, so it
	/// stays on whatever sprite it has.
	/// </summary>
	public virtual void actionEnemyHandOut(float x, float y, float scale, float delay, Boo.Lang.ICallable startFunc, Boo.Lang.ICallable completeFunc)
	{
		_startFunc = startFunc;
		_completeFunc = completeFunc;
		_initScale = scale;
		_position.x = x;
		_position.y = y;
		iTween.MoveTo(gameObject, iTween.Hash("time", 0, "delay", delay, "oncomplete", "_actionEnemyHandOut"));
		iTween.ScaleTo(gameObject, iTween.Hash("x", _initScale, "y", _initScale, "time", 0.1f, "delay", delay, "easeType", "linear"));
	}
	
	public virtual void _actionEnemyHandOut()
	{
		if (_startFunc != null)
		{
			_startFunc.Call(new object[0]);
			_startFunc = null;
		}
		iTween.MoveTo(gameObject, iTween.Hash("position", _position, "time", 0.8f, "oncomplete", "complete"));
	}
	
	/// <summary>
	/// First half of the flip: squashes x to 0 in 0.1s so the sprite can be swapped while the card
	/// is invisible.
	/// </summary>
	public virtual void actionOpenStart()
	{
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0, "time", 0.1f, "easeType", "linear", "oncomplete", "actionOpenEnd"));
	}
	
	/// <summary>
	/// Loads the face sprite named from _type and _id; for example type 3 and id 12 load
	/// "card_3_12". The card then widens back to _initScale before complete runs.
	/// </summary>
	public virtual void actionOpenEnd()
	{
		if (_type == 5)
		{
			(GetComponent(typeof(Image)) as Image).sprite = Resources.LoadAll<Sprite>("card_" + _type + "_" + _id)[0];
		}
		else
		{
			(GetComponent(typeof(Image)) as Image).sprite = Resources.LoadAll<Sprite>("card_" + _type + "_" + _id)[0];
		}
		iTween.ScaleTo(gameObject, iTween.Hash("x", _initScale, "time", 0.1f, "easeType", "linear", "oncomplete", "complete"));
	}
	
	/// <summary>
	/// _completeFunc is not cleared here, so each chain ending in complete calls it again.
	/// </summary>
	public virtual void complete()
	{
		if (_completeFunc != null)
		{
			_completeFunc.Call(new object[0]);
		}
	}
	
	public virtual void actionTest(float x, float y, float scale, Boo.Lang.ICallable func)
	{
		_completeFunc = func;
		_initScale = scale;
		_position.x = x;
		_position.y = y;
		iTween.MoveTo(gameObject, iTween.Hash("position", _position, "time", 0.5f, "oncomplete", "complete"));
		iTween.ScaleTo(gameObject, iTween.Hash("x", _initScale, "y", _initScale, "time", 0.1f, "easeType", "linear"));
	}
	
	public virtual void actionTestEnemy(float x, float y, float scale, Boo.Lang.ICallable func)
	{
		_completeFunc = func;
		_initScale = scale;
		_position.x = x;
		_position.y = y;
		iTween.MoveTo(gameObject, iTween.Hash("position", _position, "time", 0.5f));
		// The flip starts once the 0.1s scale tween ends, so it overlaps the 0.5s move.
		iTween.ScaleTo(gameObject, iTween.Hash("x", _initScale, "y", _initScale, "time", 0.1f, "easeType", "linear", "oncomplete", "actionOpenStart"));
	}
	
	/// <summary>
	/// The scale argument is not read; only position and the completion callback are used.
	/// </summary>
	public virtual void actionMove(float x, float y, float scale, float delay, Boo.Lang.ICallable completeFunc)
	{
		_completeFunc = completeFunc;
		_position.x = x;
		_position.y = y;
		iTween.MoveTo(gameObject, iTween.Hash("position", _position, "time", 1, "delay", delay, "oncomplete", "complete"));
	}
	
	public virtual void setImage(int type, int id)
	{
		_type = type;
		_id = id;
		(GetComponent(typeof(Image)) as Image).sprite = Resources.LoadAll<Sprite>("card_" + _type + "_" + _id)[0];
	}
	
	/// <summary>
	/// Shows the card back and resets _type and _id to 0, so a later setImageType or setImageID
	/// combines the new value with 0.
	/// </summary>
	public virtual void setReverseImage()
	{
		_type = 0;
		_id = 0;
		(GetComponent(typeof(Image)) as Image).sprite = Resources.LoadAll<Sprite>("cardBack")[0];
	}
	
	public virtual void setImageType(int type)
	{
		_type = type;
		setImage(_type, _id);
	}
	
	public virtual void setImageID(int id)
	{
		_id = id;
		setImage(_type, _id);
	}
	
	public virtual void Main()
	{
	}
	
}
