/*
 * A row of DungeonIcon children, lit one at a time in order. Awake expects children named Icon_1
 * to Icon_N, where N is the child count.
 */
using UnityEngine;

[System.Serializable]
public class DungeonIcons : MonoBehaviour {
	private DungeonIcon[] _icons;
	private int _count;
	//============================================================
	// 初期化
	//============================================================
	public DungeonIcons() {
	}
	public void Awake(){
		var num = transform.childCount;
		_icons = new DungeonIcon[num];
		for(var i=0;i<num;i++){
			_icons[i] = (DungeonIcon) transform.Find("Icon_" + (i+1)).GetComponent("DungeonIcon");
		}
	}
	//============================================================
	// ONにする
	//============================================================
	public void iconOn(){
		// Once every icon is lit, further calls are ignored. _count is never reset here.
		if(_count < _icons.Length){
			_icons[_count].on();
			_count ++;
		}
	}
	//============================================================
	// アイコン数の設定
	//============================================================
	public void setIconLength(int num){
		var length = _icons.Length;
		for(var i=0;i<length;i++){
			// Shows the first num icons and hides the rest. This does not change _count, so iconOn
			// can still light hidden icons.
			if(num > i){
				_icons[i].gameObject.SetActive(true);
			}else{
				_icons[i].gameObject.SetActive(false);
			}
		}
	}
	//============================================================
	// 点灯した数を返す
	//============================================================
	public int getIconOnCount(){
		return _count;
	}
}
