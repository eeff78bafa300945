/*
 * Scene-local card variant that works in local coordinates. On Awake it copies its x scale into y,
 * sets z to 1, and shows the card back. Calling setCardType or setImage sets which face to show,
 * and actionOpenStart then flips the card with the same two-step squash and swap used in Card,
 * ending in the optional _completeFunc. Its oncomplete strings name methods on this class, so
 * those names must stay in step with the code.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Card_SceneDeck : MonoBehaviour
{
	int _cardID;

	int _type;

	int _id;

	Vector3 _position;

	float _initScale;

	Boo.Lang.ICallable _startFunc;

	Boo.Lang.ICallable _completeFunc;

	public Card_SceneDeck()
	{
		this._position = default(Vector3);
		this._initScale = 1f;
	}
	
	public virtual void Awake()
	{
		// Makes the editor's x scale the flip target, so actionOpenEnd restores the card to its
		// original width.
		setScale(transform.localScale.x);
		setReverseImage();
	}
	
	public virtual void setPosition(float x, float y)
	{
		// localPosition is used, so x and y are relative to the parent, unlike Card.
		Vector3 position = transform.localPosition;
		position.x = x;
		transform.localPosition = position;
		position = transform.localPosition;
		position.y = y;
		transform.localPosition = position;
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
		localScale.z = 1;
		transform.localScale = localScale;
		_initScale = scale;
	}
	
	public virtual void setAlpha(float alpha)
	{
		Color color = GetComponent<Image>().color;
		color.a = alpha;
		GetComponent<Image>().color = color;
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
	/// Uses _type and _id as they stand, so call setCardType first or the back sprite's 0 and 0 are
	/// used.
	/// </summary>
	public virtual void actionOpenStart()
	{
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0, "time", 0.1f, "easeType", "linear", "oncomplete", "actionOpenEnd"));
	}
	
	public virtual void actionOpenEnd()
	{
		(GetComponent(typeof(Image)) as Image).sprite = Resources.LoadAll<Sprite>("card_" + _type + "_" + _id)[0];
		iTween.ScaleTo(gameObject, iTween.Hash("x", _initScale, "time", 0.1f, "easeType", "linear", "oncomplete", "complete"));
	}
	
	public virtual void complete()
	{
		if (_completeFunc != null)
		{
			_completeFunc.Call(new object[0]);
		}
	}
	
	public virtual void setImage(int type, int id)
	{
		_type = type;
		_id = id;
		(GetComponent(typeof(Image)) as Image).sprite = Resources.LoadAll<Sprite>("card_" + _type + "_" + _id)[0];
	}
	
	/// <summary>
	/// Clears _type and _id so the card carries no face data while it is face down.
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
