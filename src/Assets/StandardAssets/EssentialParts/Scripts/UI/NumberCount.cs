/*
 * Shows an integer in a Text, zero-padded to _digitLength digits, and can count up or down to a
 * new value with iTween. iTween calls effect on each step and completeEffect at the end by method
 * name, and completeEffect then runs a one-shot callback that setFunc stored.
 */
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang;

[System.Serializable]
public class NumberCount : MonoBehaviour
{
    private Text _text;

    private int _tmpNum;                                // 数字エフェクト一時バックアップ
    private int _num;                                   // 数字
    private int _addNum = 21;                           // 3 * 7 = 21;

    private int _digitLength = 4;

    private ICallable _func;                            // 連続コール関数

    public virtual void Awake()
    {
        _text = (Text)GetComponent(typeof(Text));
        _text.text = string.Format("{0:D" + _digitLength + "}", _num);
    }

    // 数値を直接に変更する
    public virtual void setNum(int num)
    {
        _tmpNum = num;
        _num = num;
        // Unlike the other paths this skips padding, so 7 shows as "7" where effect would show
        // "0007".
        _text.text = System.Convert.ToString(num);
    }

    public virtual int getNum() { return _num; }

    // セットのみ
    public virtual void setNumEffect(int num)
    {
        float time = 1f;

        _num = num;
        if (_num < 0) _num = 0;

        iTween.Stop(gameObject);
        // Starting from _tmpNum means a tween that is cut off by iTween.Stop restarts from the
        // value last shown. Negative targets were clamped to 0 above.
        iTween.ValueTo(gameObject, iTween.Hash("from", _tmpNum, "to", _num, "time", time, "onupdate", "effect", "oncomplete", "completeEffect"));
    }

    protected virtual void effect(float num)
    {
        // The cast truncates, so 12.9 shows as 12.
        _tmpNum = (int)num;
        _text.text = string.Format("{0:D" + _digitLength + "}", _tmpNum);
    }

    protected virtual void completeEffect()
    {
        _text.text = string.Format("{0:D" + _digitLength + "}", _num);
        _tmpNum = _num;

        if (_func != null)
        {
            ICallable func = _func;
            // Cleared before the call, so the callback can register a new one through setFunc
            // without it being wiped.
            _func = null;
            func.Call(new object[] { });
        }
    }

    // 連続コールバック関数
    public virtual void setFunc(ICallable func) { _func = func; }
}
