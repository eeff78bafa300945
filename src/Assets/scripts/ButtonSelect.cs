/*
 * Toggles between two child images, ON and OFF, by setting one fully opaque and the other fully
 * transparent. The alpha of ON is the only record of the selected state. Each switch plays this
 * object's AudioSource when the state really changes, then runs the matching optional callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ButtonSelect : MonoBehaviour
{
	Image _on;
	
	Image _off;
	
	Boo.Lang.ICallable _onFunc;
	
	Boo.Lang.ICallable _offFunc;
	
	AudioSource _audioSource;
	
	public ButtonSelect()
	{
	}
	
	public virtual void Awake()
	{
		_audioSource = GetComponent(typeof(AudioSource)) as AudioSource;
		_on = (transform.Find("ON").GetComponent(typeof(Image)) as Image);
		_off = (transform.Find("OFF").GetComponent(typeof(Image)) as Image);
	}
	
	public virtual void onClick()
	{
		// Sound plays only when ON was transparent, so clicking an already selected button is
		// silent but still runs the callback.
		if (_audioSource && _on.color.a == 0)
		{
			_audioSource.Play();
		}
		Color onColor = _on.color;
		onColor.a = 1f;
		_on.color = onColor;
		Color offColor = _off.color;
		offColor.a = 0f;
		_off.color = offColor;
		if (_onFunc != null)
		{
			_onFunc.Call(new object[0]);
		}
	}
	
	public virtual void offClick()
	{
		if (_audioSource && _off.color.a == 0)
		{
			_audioSource.Play();
		}
		Color onColor = _on.color;
		onColor.a = 0f;
		_on.color = onColor;
		Color offColor = _off.color;
		offColor.a = 1f;
		_off.color = offColor;
		if (_offFunc != null)
		{
			_offFunc.Call(new object[0]);
		}
	}
	
	public virtual bool getOnFlag()
	{
		// The exact comparison holds because onClick sets alpha to exactly 1f.
		return _on.color.a == 1;
	}
	
	public virtual void Main()
	{
	}
	
}
