/*
 * Calls a Boo callable, set through setUpdateFunc, with an empty argument array on every Unity
 * frame.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Action_Roop : MonoBehaviour
{
	Boo.Lang.ICallable _func;
	
	public Action_Roop()
	{
	}
	
	public virtual void setUpdateFunc(Boo.Lang.ICallable func)
	{
		_func = func;
	}
	
	public virtual void Update()
	{
		// Needs setUpdateFunc to have run first, since _func starts null.
		_func.Call(new object[0]);
	}
	
	public virtual void Main()
	{
	}
	
}
