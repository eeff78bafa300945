/*
 * Runs actions after a delay in a fixed ring of slots, each holding a coroutine, its action, its
 * delay and its real start time. setFunc takes the next slot in turn, cancelling what it held, and
 * returns the slot number for stopFunc or getTimeElapsed. pauseAllFunc stops running timers and
 * stores their remaining time; startAllFunc resumes them, or runs the action at once when nothing
 * remained.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TimerFunc : MonoBehaviour
{
	//------------------
	//プライベート変数
	//------------------
	private Coroutine[] _coroutines = new Coroutine[1];
	private float[] _startTimes = new float[1];
	private int _countID;

	private System.Action[] _savefunc = new System.Action[1];
	private float[] _saveTime = new float[1];
	private float[] _savePauseTime = new float[1];





	//タイマーセット
	//
	//個々のタイマー
	public virtual void setLength(int length)
	{
		// Resizing cancels every pending timer and restarts slot numbering at 0.
		stopAllFunc();
		_coroutines = new Coroutine[length];
		_startTimes = new float[length];
		_savefunc = new System.Action[length];
		_saveTime = new float[length];
		_savePauseTime = new float[length];
		_countID = 0;
	}
	public virtual int setFunc(System.Action func, float time)
	{
		// With a length of 3 the fourth call reuses slot 0, cancelling its timer if still pending.
		// A time of zero or less runs the action at once and leaves the slot empty.
		stopFunc(_countID);
		if(time > 0)
			_coroutines[_countID] = StartCoroutine(onFunc(_countID, time, func));
		else
			func();
		var num = _countID;
		_countID++;
		if(_countID >= _coroutines.Length)
			_countID = 0;
		return num;
	}
	public virtual int setFunc(Boo.Lang.ICallable func, float time)
	{
		// Wraps the Boo callable as an Action invoked with an empty argument array.
		return setFunc(() => func.Call(new object[0]), time);
	}
	public virtual void stopFunc(int id)
	{
		if(_coroutines[id] != null)
			StopCoroutine(_coroutines[id]);
		_coroutines[id] = null;
		_savefunc[id] = null;
		_saveTime[id] = 0;
		_startTimes[id] = 0;
	}

	//実行
	//
	//一括で取り扱う処理
	public virtual void stopAllFunc()
	{
		var length = _coroutines.Length;
		for(var i = 0; i < length; i++)
		{
			stopFunc(i);
		}
	}
	public virtual void pauseAllFunc()
	{
		var _time = Time.realtimeSinceStartup;
		var length = _coroutines.Length;
		for(var i = 0; i < length; i++)
		{
			// -1 marks a slot idle at pause; the coroutine field stays set so startAllFunc can
			// find paused slots. Remaining is the delay minus real time since start, with tiny
			// negatives clamped to 0.
			_savePauseTime[i] = -1;
			if(_coroutines[i] != null)
			{
				StopCoroutine(_coroutines[i]);
				_savePauseTime[i] = _saveTime[i] - (_time - _startTimes[i]);
				if(_savePauseTime[i] <= -0.0001f)
					_savePauseTime[i] = 0;
			}
		}
	}
	public virtual void startAllFunc()
	{
		var length = _coroutines.Length;
		for(var i = 0; i < length; i++)
		{
			//pauseの時か値を持って終わっているもの以外は除外
			if(_coroutines[i] != null && _savePauseTime[i] != -1)
			{
				if(_savePauseTime[i] > 0)
				{
					_coroutines[i] = StartCoroutine(onFunc(i, _savePauseTime[i], _savefunc[i]));
				}
				else//終わってる
				{
					_coroutines[i] = null;
					_saveTime[i] = 0;
					_startTimes[i] = 0;
					_savefunc[i]();
				}
			}
		}
	}

	//アクセサ
	//
	//経過時間の取得
	public virtual float getTimeElapsed(int id)
	{
		if(_startTimes[id] == 0)
			return 0;
		return Time.realtimeSinceStartup - _startTimes[id];
	}


	//コルーチン
	//
	//時間を置いた後に関数を実行する
	private IEnumerator onFunc(int id, float time, System.Action func)
	{
		_savefunc[id] = func;
		_saveTime[id] = time;
		_startTimes[id] = Time.realtimeSinceStartup;
		yield return new WaitForSeconds(time);
		// The slot is cleared before the action runs, so the action can start new timers without
		// losing them.
		stopFunc(id);
		if(func != null)func();
	}
}
