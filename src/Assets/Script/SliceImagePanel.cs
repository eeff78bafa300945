/*
 * Crossfades between an On and an Off child image: setAlpha gives On alpha a and Off 1 - a, and on
 * and off drive it with a one-second iTween. When a tween ends, iTween calls complete by name,
 * which runs the registered callback once.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SliceImagePanel : MonoBehaviour
{
	private Image _onImage;
	private Image _offImage;

	private System.Action _completeFunc;

	public virtual void Awake()
	{
		_onImage = ((Image)this.transform.Find("On").GetComponent(typeof(Image)));
		_offImage = ((Image)this.transform.Find("Off").GetComponent(typeof(Image)));

		// On starts transparent so only Off shows.
		var color = _onImage.color;
		color.a = 0;
		_onImage.color = color;
	}
	//set
	public virtual void setOnImage(Sprite sprite){ _onImage.sprite = sprite;}
	public virtual void setOffImage(Sprite sprite){ _offImage.sprite = sprite;}
	public virtual void setOffImageEnabled(bool flag){ _offImage.enabled = flag;}

	//実行
	public virtual void on()	//オン処理
	{
		// Stops any running tween first so a reversal does not compete with the last one.
		iTween.Stop(this.gameObject);
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 1, "onupdate", "setAlpha", "oncomplete", "complete"));
	}
	public virtual void off()	//オフ処理
	{
		iTween.Stop(this.gameObject);
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 1, "to", 0, "time", 1, "onupdate", "setAlpha", "oncomplete", "complete"));
	}
	public virtual void setAlpha(float a)
	{
		var color = _onImage.color;
		color.a = a;
		_onImage.color = color;
		color = _offImage.color;
		color.a = 1 - a;
		_offImage.color = color;
	}

	protected virtual void complete()
	{
		if(_completeFunc != null)
		{
			// Cleared before the call, so the callback fires once and any callback it sets for the
			// next tween survives.
			var tmp = _completeFunc;
			_completeFunc = null;
			tmp();
		}
	}
	public virtual void setCompleteFunc(System.Action func){ _completeFunc = func;}
}
