/*
 * Moves this object each frame to the world point under the mouse.
 */
using UnityEngine;

[System.Serializable]
public class TestHit : MonoBehaviour
{
	//------------------
	//プライベート変数
	//------------------
	private Vector3 position;
	private Vector3 screenToWorldPointPosition;






	//----------
	//更新
	//----------
	//座標の更新
	//
	//毎フレーム呼ばれる関数、マウス位置に追従する
	public virtual void Update()
	{
		position = Input.mousePosition;
		// The screen position has no depth; z of 10 places the point 10 units in front of the main
		// camera.
		position.z = 10f;
		screenToWorldPointPosition = Camera.main.ScreenToWorldPoint(position);
		gameObject.transform.position = screenToWorldPointPosition;
	}
}
