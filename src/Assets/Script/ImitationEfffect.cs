/*
 * A self-destroying sprite effect. On Awake it goes transparent, shakes for 0.4 s and fades in
 * over 0.2 s. After a 1 s delay it fades out over 0.3 s and destroys its GameObject, about 1.3 s
 * in all.
 */
using UnityEngine;

[System.Serializable]
public class ImitationEfffect : MonoBehaviour
{
	SpriteRenderer _image;

	
	public ImitationEfffect()
	{
	}

	
	/// <summary>
	/// 自己生成時に行う処理
	/// </summary>
	public virtual void Awake ()
	{
		_image = (GetComponent(typeof(SpriteRenderer)) as SpriteRenderer);
		this.setAction();
	}
	

	/// <summary>
	/// エフェクト動作の設定
	/// </summary>
	public virtual void setAction ()
	{
		this.setAlpha(0);
	

		//とぅるるるるるっっj
		iTween.ShakePosition(this.gameObject, iTween.Hash("y", 2, "x", 2, "delay", 0f, "time", 0.4f));
	

		//やってくる！
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.2f, "onupdate", "setAlpha", "easeType", "linear"));


		//消えむねん☆
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 1, "to", 0, "time", 0.3f, "delay", 1f, "onupdate", "setAlpha", "oncomplete", "completeFunc", "easeType", "linear"));
	}

	
	/// <summary>
	/// 透明度の変更
	/// </summary>
	public virtual void setAlpha (float a)
	{
		float alpha = a;
		UnityEngine.Color color = this._image.color;
		color.a = alpha;
		this._image.color = color;
	}


	/// <summary>
	/// 演出完了時の処理
	/// </summary>
	public virtual void completeFunc ()
	{
		// Halts any tweens still running on this object before destroying it.
		iTween.Stop(this.gameObject);
		GameObject.Destroy(this.gameObject);
	}
}
