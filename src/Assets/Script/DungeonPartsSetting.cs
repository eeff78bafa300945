/*
 * Holds the inspector-set data for placing one dungeon prefab: a name, an X/Z position with a
 * margin, an object reference, and three flags that all default to true.
 */
using UnityEngine;

[System.Serializable]
public class DungeonPartsSetting : MonoBehaviour
{
	/* ダンジョンプレハブのオブジェクト名(完全一致、大文字のみorイベント用) */
	public string _settingName;

	/* ダンジョンプレハブの座標及マージン、取得オブジェクト等 */
	public float _settingX;
	public float _settingZ;
	public float _settingMargin;
	public GameObject _settingObj;

	public bool _setEvent;
	public bool _create;
	public bool _wallAdjust;


	public DungeonPartsSetting()
	{
		this._wallAdjust = true;

		this._settingName = string.Empty;

		this._setEvent = true;
		this._create = true;
		
	}
}
