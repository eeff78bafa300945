/*
 * Holds one ICallable and runs it with no arguments when a UI button calls onClick; null clears
 * it.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class ClickEvent : MonoBehaviour
{
	private ICallable _func;				// クリックした時に呼ぶ関数

	// クリックした時に呼ぶ関数（nullで解除）
	public virtual void setFunc(ICallable func) { _func = func; }

	// クリック（UIのボタンから呼ばれる）
	public virtual void onClick()
	{
		if (_func != null)
		{
			_func.Call(new object[0]);
		}
	}
}
