/*
 * A toggle icon whose lit state is the active flag of its child "On" image. It starts unlit, and
 * getStatus reports that flag.
 */
using UnityEngine;

[System.Serializable]
public class DungeonIcon : MonoBehaviour {
	private UnityEngine.UI.Image _onImage;
	//============================================================
	// 初期化
	//============================================================
	public DungeonIcon() {
	}
	public void Awake(){
		_onImage = (UnityEngine.UI.Image) transform.Find("On").GetComponent("Image");
		off();
	}
	public void on(){
		_onImage.gameObject.SetActive(true);
	}
	public void off(){
		_onImage.gameObject.SetActive(false);
	}
	public bool getStatus(){
		return _onImage.gameObject.activeSelf;
	}
}
