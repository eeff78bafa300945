/*
 * Moves and turns the camera one step at a time over several frames, and calls a callback when
 * each step ends. move() and rotationY() register an update closure on a hidden child looper
 * object, activate it, and start the character walk animation. complete() deactivates the looper
 * again. _saveDir is shared state: rotationY() sets it to the new facing, and move() reads it to
 * choose the axis it slides along.
 */
using UnityEngine;

[System.Serializable]
public class DungeonCamera : MonoBehaviour {
	private Action_Roop _actionRoop;
	private Boo.Lang.ICallable _func;

	private float _saveDir;
	private float _moveSpeed;
	private float _dirSpeed;

	private DungeonCharacter _character;
	
	//============================================================
	// 初期化
	//============================================================
	public DungeonCamera() {
		_moveSpeed = 5;
		_dirSpeed = 130;
	}
	public void Awake(){

		// ルーパーを設定する
		// ======================================
		GameObject tmpObj = new GameObject();
		// The looper lives on its own child object, so SetActive on it switches per-frame stepping
		// on and off without disabling the camera.
		tmpObj.transform.parent = transform;
		_actionRoop = (Action_Roop) tmpObj.gameObject.AddComponent(typeof(Action_Roop));
		_actionRoop.gameObject.SetActive(false);
		
		_character = (DungeonCharacter) GameObject.Find("Character/Image").GetComponent("DungeonCharacter");
	}
	//============================================================
	// 移動動作
	//============================================================
	public void move(Vector3 position, Boo.Lang.ICallable func){
		_character.startAnimation();

		_actionRoop.gameObject.SetActive(true);
		_func = func;

		var diffX = position.x - transform.position.x;
		var diffZ = position.z - transform.position.z;

		// The sign of _moveSpeed gives the direction of travel. If both differences are zero, the
		// previous sign is kept.
		if(diffX > 0 || diffZ > 0){
			_moveSpeed = Mathf.Abs(_moveSpeed);
		}else if(diffX < 0 || diffZ < 0){
			_moveSpeed = -Mathf.Abs(_moveSpeed);
		}

		var count = 0.0f;
		var target = default(float);
		var diffNum = default(float);

		// Facing 90 or 270 moves along x, and facing 0 or 180 moves along z. For any other
		// _saveDir, diffNum and target stay 0 and the closure changes nothing.
		if(_saveDir == 90.0f || _saveDir == 270.0f){
			diffNum = Mathf.Abs(diffX);
			target = position.x;
		}else if(_saveDir == 0 || _saveDir == 180){
			diffNum = Mathf.Abs(diffZ);
			target = position.z;
		}
		// Each call steps by speed times deltaTime and adds the step's size to count. Example:
		// speed 5 at a deltaTime of 0.02 steps 0.1, so a distance of 1 is passed on the 11th call
		// (count 1.1), and the position is then snapped exactly to target.
		_actionRoop.setUpdateFunc(new CallableAction(() => {
			var tmp = _moveSpeed * Time.deltaTime;
			count += Mathf.Abs(tmp);

			if(_saveDir == 90.0f || _saveDir == 270.0f){
				var nextX = transform.position.x + tmp;
				var tmpPosition = transform.position;
				tmpPosition.x = nextX;
				transform.position = tmpPosition;

				if(count > diffNum){
					var tmpPosition2 = transform.position;
					tmpPosition2.x = target;
					transform.position = tmpPosition2;
					
					complete();
				}
			}else if(_saveDir == 0 || _saveDir == 180){
				var tmpZ = transform.position.z + tmp;
				var tmpPosition = transform.position;
				tmpPosition.z = tmpZ;
				transform.position = tmpPosition;

				if(count > diffNum){
					var tmpPosition2 = transform.position;
					tmpPosition2.z = target;
					transform.position = tmpPosition2;
					
					complete();
				}
			}
		}));
	}
	//============================================================
	// 回転動作
	//============================================================
	public void rotationY(float dir, Boo.Lang.ICallable func){
		_character.startAnimation();

		_actionRoop.gameObject.SetActive(true);
		_func = func;

		// Left is +90 and right is -90, wrapped into 0..360. Example: from 270, left is 0 and
		// right is 180.
		var dirLeft = _saveDir + 90.0f;
		var dirRight = _saveDir - 90.0f;

		if(dirLeft >= 360.0f)dirLeft -= 360.0f; else if(dirLeft < 0)dirLeft += 360.0f;
		if(dirRight >= 360.0f)dirRight -= 360.0f; else if(dirRight < 0)dirRight += 360.0f;

		var count = 0.0f;
		// A dir that matches neither neighbour keeps the current sign of _dirSpeed.
		if(dir == dirLeft){
			_dirSpeed = Mathf.Abs(_dirSpeed);
		}else if(dir == dirRight){
			_dirSpeed = -Mathf.Abs(_dirSpeed);
		}
		// _saveDir is updated before the turn animates, so a move() issued afterwards already uses
		// the new facing.
		_saveDir = dir;

		_actionRoop.setUpdateFunc(new CallableAction(() => {
			var tmp = _dirSpeed * Time.deltaTime;

			count += tmp;
			var tmpDir = transform.eulerAngles;
			tmpDir.y += tmp;
			transform.eulerAngles = tmpDir;

			// The turn ends once the accumulated angle passes ±90. At 130 degrees per second that
			// takes about 0.7 s, and yaw is then snapped to dir.
			if(count > 90 || count < -90){
				var tmpDir2 = transform.eulerAngles;
				tmpDir2.y = dir;
				transform.eulerAngles = tmpDir2;
				complete();
			}

			// This runs after the snap as well, so billboards end on the final rotation.
			rotateUpdate();
		}));
	}
	protected void rotateUpdate(){

		// Copies the camera rotation to every object tagged Billboard, so they face the same way
		// as the camera.
		var objs = GameObject.FindGameObjectsWithTag("Billboard");
		var num = objs.Length;
		for(var i=0;i<num;i++){
			objs[i].transform.rotation = transform.rotation;
		}
	}

	//============================================================
	// 移動と回転に関わる設定
	//============================================================
	public void setSaveDir(float num){
		_saveDir = num;
	}
	public void setSpeed(float num){
		// The sign of the current speed is preserved and only its size is replaced. `=- num`
		// assigns the negation.
		if(_moveSpeed < 0){
			_moveSpeed =- num;
		}else{
			_moveSpeed = num;
		}
	}
	public void setDirSpeed(float num){
		if(_dirSpeed < 0){
			_dirSpeed =- num;
		}else{
			_dirSpeed = num;
		}
	}
	//============================================================
	// 完了時の処理
	//============================================================
	protected void complete(){
		// The looper is deactivated before the callback, so a callback that starts another move or
		// turn reactivates it and is not switched off.
		_actionRoop.gameObject.SetActive(false);

		if(_func != null){
			_func.Call(new object[0]);
		}
		
	}
}
