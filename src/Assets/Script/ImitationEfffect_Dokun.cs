/*
 * Holds four child objects that Awake hides until setAction shows them all at once. All four named
 * children must exist, or Awake throws when reading gameObject from a missing one.
 */
using UnityEngine;

[System.Serializable]
public class ImitationEfffect_Dokun : MonoBehaviour
{
	GameObject _do;
	GameObject _ku;
	GameObject _n;
	GameObject _bikkuri;

	
	public ImitationEfffect_Dokun()
	{
	}

	
	/// <summary>
	/// 自己生成時に行う処理
	/// </summary>
	public virtual void Awake ()
	{
		this._do = this.transform.Find("Moji_Do").gameObject;
		this._ku = this.transform.Find("Moji_Ku").gameObject;
		this._n = this.transform.Find("Moji_N").gameObject;
		this._bikkuri = this.transform.Find("Moji_!!").gameObject;

		this._do.SetActive(false);
		this._ku.SetActive(false);
		this._n.SetActive(false);
		this._bikkuri.SetActive(false);
	}
	

	/// <summary>
	/// エフェクト動作の設定
	/// </summary>
	public virtual void setAction ()
	{
		this._do.SetActive(true);
		this._ku.SetActive(true);
		this._n.SetActive(true);
		this._bikkuri.SetActive(true);
	}
}
