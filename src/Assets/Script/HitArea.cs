/*
 * Starts its object inactive; once the object is activated, it destroys itself on its third
 * Update.
 */
using UnityEngine;

[System.Serializable]
public class HitArea : MonoBehaviour
{
	/* 処理カウント */
	int _count;

	
	public HitArea()
	{
	}

	
	/// <summary>
	/// 最初に無効状態にする
	/// </summary>
	public virtual void Awake ()
	{
		this.gameObject.SetActive(false);
	}
	

	/// <summary>
	/// 3回目に破棄
	/// </summary>
	public virtual void Update ()
	{
		// _count goes from 0 to 1 to 2 over two Updates, so the third Update sees 2 and destroys
		// the object.
		if(_count > 1)
		{
			GameObject.Destroy(this.gameObject);
		}
		else
		{
			_count++;
		}
	}
}
