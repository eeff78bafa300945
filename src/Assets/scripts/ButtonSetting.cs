/*
 * Controls a UI object: shows or hides it, sets the label on its child named "Text", and moves it
 * within its parent by local X, Y or both.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ButtonSetting : MonoBehaviour
{
	Text _text;
	
	public ButtonSetting()
	{
	}
	
	public virtual void setActive(bool flag)
	{
		gameObject.SetActive(flag);
	}
	
	public virtual void setText(string str)
	{
		// Finds the child Text component on first use and caches it for later calls.
		if (_text == null)
		{
			_text = transform.Find("Text").GetComponent<Text>();
		}
		_text.text = str;
	}
	
	public virtual void setPosition(float x, float y)
	{
		// localPosition returns a copy, so each axis is changed on a local Vector3 and written
		// back, leaving Z unchanged.
		Vector3 position = transform.localPosition;
		position.x = x;
		transform.localPosition = position;
		// Re-reads after writing X so that Y is set on the updated position.
		position = transform.localPosition;
		position.y = y;
		transform.localPosition = position;
	}
	
	public virtual void setPositionX(float x)
	{
		Vector3 position = transform.localPosition;
		position.x = x;
		transform.localPosition = position;
	}
	
	public virtual void setPositionY(float y)
	{
		Vector3 position = transform.localPosition;
		position.y = y;
		transform.localPosition = position;
	}
	
	public virtual void Main()
	{
	}
	
}
