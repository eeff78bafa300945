/*
 * Flips the character sprite between walk frames while its position keeps changing, and returns it
 * to the standing frame once it stops. roopAnimation reschedules itself every 0.4 s through the
 * timer component for as long as movement is detected.
 */
using UnityEngine;

[System.Serializable]
public class DungeonCharacter : MonoBehaviour {
	private TimerFunc_Simple _timerFunc;
	private UvSetting _uv;
	
	private int _uvCount;
	
	private float _saveX;
	private float _saveZ;
	//============================================================
	// 初期化
	//============================================================
	public DungeonCharacter() {
	}
	public void Awake(){
		_timerFunc = (TimerFunc_Simple) gameObject.AddComponent(typeof(TimerFunc_Simple));
		
		_uv = (UvSetting) GameObject.Find("Character/Image").GetComponent("UvSetting");
	}
	public void startAnimation(){
		// _uvCount of 0 means idle, so a call during an ongoing walk cycle does nothing.
		if(_uvCount == 0){
			_timerFunc.stopFunc();
			
			_uvCount = 1;
			// Shifting the saved position makes the first check normally count as movement.
			_saveX -= 2;
			_saveZ -= 2;
			_uv.setTextureOffsetX(1);
			
			roopAnimation();
		}
	}
	//============================================================
	// キャラ更新処理
	//============================================================
	public void roopAnimation(){
		if(transform.position.x != _saveX || transform.position.z != _saveZ){
			_saveX = transform.position.x;
			_saveZ = transform.position.z;
			
			_uv.setTextureOffsetX(_uvCount);
			_uvCount ++;
			// Walk frames alternate between 1 and 2, and frame 0 is the standing pose.
			if(_uvCount > 2)_uvCount = 1;
			_timerFunc.setFunc(new CallableAction(roopAnimation), 0.4f);
		}else{
			_uvCount = 0;
			_uv.setTextureOffsetX(0);//立ちポーズ
		}
	}
}
