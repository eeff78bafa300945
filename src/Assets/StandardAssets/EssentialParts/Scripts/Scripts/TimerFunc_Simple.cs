/*
 * Runs one parameterless callback after a delay in seconds and keeps at most one pending call per
 * component. A new setFunc, stopFunc or destruction cancels the one still waiting.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using Boo.Lang;

/**
 * 処理遅延簡易setFunc
 */
[System.Serializable]
public class TimerFunc_Simple : MonoBehaviour
{
    private Coroutine _coroutine;

    // 関数登録
    public virtual void setFunc(ICallable func, float time)
    {
        stopFunc();
        _coroutine = StartCoroutine(onFunc(time, func));
    }

    // 関数登録解除（破棄）
    public virtual void stopFunc()
    {
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
            _coroutine = null;
        }
    }

    // 遅延コールバック
    private IEnumerator onFunc(float time, ICallable func)
    {
        yield return new WaitForSeconds(time);
        // The handle is cleared before the callback runs, so a setFunc made inside the callback is
        // not cancelled by this one.
        stopFunc();
        if (func != null)   func.Call(new object[] { });
    }

    // オブジェクト削除時に解除（破棄）
    public virtual void OnDestroy() { stopFunc(); }
}
