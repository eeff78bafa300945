/*
 * Shows a hover highlight by activating the "On" child while the pointer is over the object. When
 * the object has its own Image, that Image is hidden at the same time and its original alpha is
 * restored on exit.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ButtonSetting_OnMouse : MonoBehaviour
{
	GameObject _on;
	
	float _alpha;
	
	Image _imageOff;
	
	public ButtonSetting_OnMouse()
	{
	}
	
	public virtual void Awake()
	{
		_on = transform.Find("On").gameObject;
		_on.SetActive(false);
		if (GetComponent(typeof(Image)))
		{
			_imageOff = (GetComponent(typeof(Image)) as Image);
			// The alpha seen at Awake is kept so mouseExit restores it rather than forcing it to
			// 1.
			_alpha = _imageOff.color.a;
		}
	}
	
	public virtual void mouseEnter()
	{
		_on.SetActive(true);
		if (_imageOff)
		{
			Color color = _imageOff.color;
			color.a = 0f;
			_imageOff.color = color;
		}
	}
	
	public virtual void mouseExit()
	{
		_on.SetActive(false);
		if (_imageOff)
		{
			Color color = _imageOff.color;
			color.a = _alpha;
			_imageOff.color = color;
		}
	}
	
	public virtual void Main()
	{
	}
	
}
