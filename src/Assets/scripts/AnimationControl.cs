/*
 * Fires Animator triggers by name and keeps one callback for the latest trigger. endAnimation runs
 * that callback, which is not cleared, so it stays until the next setAnimation replaces it.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AnimationControl : MonoBehaviour
{
	Boo.Lang.ICallable _func;
	
	Animator _animator;
	
	public AnimationControl()
	{
	}
	
	public virtual void Start()
	{
		// Start must run before setAnimation, or _animator is still null when the trigger is set.
		_animator = gameObject.GetComponent(typeof(Animator)) as Animator;
	}
	
	public virtual void setAnimation(string name, Boo.Lang.ICallable func)
	{
		_func = func;
		_animator.SetTrigger(name);
	}
	
	public virtual void endAnimation()
	{
		if (_func != null)
		{
			_func.Call(new object[0]);
		}
	}
	
	public virtual void Main()
	{
	}
	
}
