/*
 * Shows a value as the x scale of a child named Gauge, either set at once or stepped one unit per
 * frame toward a target. setGauge and setGaugeAnimation both record the max and find the child
 * lazily. Update moves _num toward the target stored in _min and rescales the bar each frame until
 * it arrives.
 */
using UnityEngine;

[System.Serializable]
public class HPGauge : MonoBehaviour
{
	/* ゲージ中身のオブジェクト */
	GameObject _gauge;

	/* ゲージアニメーション用フラグ */
	bool _animationFlag;
	bool _upFlag;

	/* ゲージアニメーション用変数 */
	int _changeNum;
	/// <summary>
	/// Target value of the running animation, not a lower bound.
	/// </summary>
	int _min;
	/// <summary>
	/// Current shown value; it steps by one per frame, so a change of 60 takes 60 frames.
	/// </summary>
	int _num;
	int _max;


	public HPGauge()
	{
	}

	
	/// <summary>
	/// 常時行う処理
	/// </summary>
	public virtual void Update ()
	{
		if(this._animationFlag)
		{
			// 下げる
			if(!this._upFlag)
			{
				this._num--;
				if(this._num < this._min)
				{
					this._num = this._min;
					this._animationFlag = false;
				}
			}
			else
			{
				this._num++;
				// Stops at the target and clamps any overshoot, e.g. _num climbing from 40 toward
				// 42 ends at 42.
				if(this._num > this._min)
				{
					this._num = this._min;
					this._animationFlag = false;
				}
			}

			float n = (float)this._num / this._max;
			UnityEngine.Vector3 localScale = this._gauge.transform.localScale;
			localScale.x = n;
			this._gauge.transform.localScale = localScale;
		}
	}
	

	/// <summary>
	/// ゲージのScale値を返す
	/// </summary>
	public virtual float getGaugeScale ()
	{
		float scaleX = _gauge.transform.localScale.x;
		return scaleX;
	}


	/// <summary>
	/// アニメーション経由でないゲージ設定
	/// </summary>
	public virtual void setGauge (int num, int max)
	{
		if(this._gauge == null)
		{
			this._gauge = this.transform.Find("Gauge").gameObject;
		}

		// Zero or negative values show an empty bar; otherwise the scale is num/max, e.g. 30 of
		// 120 gives 0.25.
		if(num < 1)
		{
			int n = 0;
			UnityEngine.Vector3 localScale = this._gauge.transform.localScale;
			localScale.x = n;
			this._gauge.transform.localScale = localScale;
		}
		else
		{
			float n = (float)num / max;
			UnityEngine.Vector3 localScale1 = this._gauge.transform.localScale;
			localScale1.x = n;
			this._gauge.transform.localScale = localScale1;
		}

		this._num = num;
		this._max = max;
	}
	

	/// <summary>
	/// アニメーションでのゲージの増減処理
	/// </summary>
	public virtual void setGaugeAnimation (int num, int max)
	{
		if(this._gauge == null)
		{
			this._gauge = this.transform.Find("Gauge").gameObject;
		}

		// 増減処理判定
		if(num < 0)
		{
			num = 0;
		}
		else if(num > max)
		{
			num = max;
		}
		// Direction is judged against the current _num, so a prior setGauge call sets the starting
		// point.
		if(num > this._num)
		{
			this._upFlag = true;
		}
		else
		{
			this._upFlag = false;
		}
		this._min = num;
		this._max = max;
		this._animationFlag = true;
	}
}
