/*
 * Builds and updates a grid of map icons under the MapIcons child. It keeps two tables keyed by
 * the string "x z": one holds each cell's status number and the other holds its icon object. Start
 * must run before the other methods, because every icon is parented under the child it looks up.
 * initMapIcon seeds icons from a status array, createMapIcon and createMapIcon_next add or upgrade
 * cells, mapIconEvent_Boss turns a cell red, and getMapIconStatus hands out the status table.
 * Status 1 shows at half alpha, 2 at full alpha and 3 in red.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class DungeonMap : MonoBehaviour
{
	/// <summary>
	/// Status per "x z" key, holding 1, 2 or 3 as the methods below set it; a key never set reads
	/// as null, which is how the create methods detect an empty cell.
	/// </summary>
	Boo.Lang.Hash _iconSettingFlags;
	/// <summary>
	/// Icon GameObject per "x z" key, stored alongside the status each time an icon is
	/// instantiated.
	/// </summary>
	Boo.Lang.Hash _iconObjs;
	GameObject _positionIcon;
	GameObject _mapIcons;


	public DungeonMap()
	{
		this._iconSettingFlags = new Boo.Lang.Hash();
		this._iconObjs = new Boo.Lang.Hash();
	}

	public virtual void Start ()
	{
		// Both children must exist, or reading gameObject from the null Find result throws.
		this._positionIcon = this.transform.Find("PositionIcon").gameObject;
		this._mapIcons = this.transform.Find("MapIcons").gameObject;
	}


	public virtual void initMapIcon (int characterID)
	{
		// Element i pairs with the child named i+1 under DungeonParts_<characterID>, so array
		// index and child name are off by one.
		int[] walls = Common.getMoveDungeonStatus();
		Transform parent = GameObject.Find("DungeonParts_" + characterID).transform;
		for(int i = 0; i < walls.Length; i++)
		{
			if(walls[i] > 0)
			{ // 表示したくない要素はスルー
				GameObject partsObj = parent.Find((i+1).ToString ()).gameObject;
				// Local positions are divided by 4 and truncated to grid cells, e.g. x 12 and z -8
				// give key "3 -2", while x 5 and x 7 both land in cell 1.
				int x = (int)(partsObj.transform.localPosition.x / 4);
				int z = (int)(partsObj.transform.localPosition.z / 4);
				string key = x + " " + z;
				// A second element in the same cell overwrites the status and instantiates another
				// icon, and the icon table keeps only the newest.
				this._iconSettingFlags[key] = walls[i];

				// 生成
				GameObject mapIconObj = (UnityEngine.Object.Instantiate(Resources.Load("MapIcon"), this._mapIcons.transform) as GameObject);
				Vector3 localPosition = mapIconObj.transform.localPosition;
				localPosition.x = x;
				// The map is drawn on a UI plane, so the grid z goes into the icon's local y.
				localPosition.y = z;
				localPosition.z = 0;
				mapIconObj.transform.localPosition = localPosition;
				Vector3 localScale = mapIconObj.transform.localScale;
				localScale.x = 1;
				localScale.y = 1;
				localScale.z = 1;
				mapIconObj.transform.localScale = localScale;

				//ディクショナリの登録
				this._iconObjs[key] = mapIconObj;

				// 未通過の場合はアルファをハーフに
				if(walls[i] == 1)
				{
					float alpha = 0.5f;
					Color color = (mapIconObj.GetComponent(typeof(Image)) as Image).color;
					color.a = alpha;
					(mapIconObj.GetComponent(typeof(Image)) as Image).color = color;
				}
				else if(walls[i] == 3)
				{
					// Sets r to 1, g to 0 and b to 0 one channel at a time, leaving pure red with
					// the prefab's alpha, the same look mapIconEvent_Boss gives status 3.
					Image img = (mapIconObj.GetComponent(typeof(Image)) as Image);
					int r = 1;
					var color = img.color;// 代入する時だけこういう事するんだって。
					color.r = r;
					img.color = color;

					int g = 0;
					var color1 = img.color;
					color1.g = g;
					img.color = color1;

					int b = 0;
					var color2 = img.color;
					color2.b = b;
					img.color = color2;
				}
			}
		}
	}


	public virtual void createMapIcon (int x, int z)
	{
		// The position marker moves to (x, z) on every call, even when the cell already holds 2 or
		// 3 and nothing else changes.
		Vector3 iconPosition = this._positionIcon.transform.localPosition;
		iconPosition.x = x;
		iconPosition.y = z;
		this._positionIcon.transform.localPosition = iconPosition;

		string key = x + " " + z;

		// もしまだマップに無いなら
		if(this._iconSettingFlags[key] == null)
		{
			this._iconSettingFlags[key] = 2;
			// 通過済みの状態で生成
			GameObject mapIconObj = (UnityEngine.Object.Instantiate(Resources.Load("MapIcon"), this._mapIcons.transform) as GameObject);
			Vector3 localPosition = mapIconObj.transform.localPosition;
			localPosition.x = x;
			localPosition.y = z;
			localPosition.z = 0;
			mapIconObj.transform.localPosition = localPosition;
			Vector3 localScale = mapIconObj.transform.localScale;
			localScale.x = 1;
			localScale.y = 1;
			localScale.z = 1;
			mapIconObj.transform.localScale = localScale;

			// ディクショナリの登録
			this._iconObjs[key] = mapIconObj;

		// もし生成済みかつ、未踏破状態
		}
		else if(object.Equals(this._iconSettingFlags[key], 1) && (this._iconObjs[key] as GameObject) != null)
		{
			// ステータスを通過済みに
			this._iconSettingFlags[key] = 2;

			// アルファを1に
			float alpha = 1;
			// Reached only when the stored status is the boxed int 1 and its icon still exists;
			// the cell is promoted to 2 and its half-alpha icon becomes opaque.
			Color color = ((this._iconObjs[key] as GameObject).GetComponent (typeof(Image)) as Image).color;
			color.a = alpha;
			((this._iconObjs[key] as GameObject).GetComponent (typeof(Image)) as Image).color = color;
		}
	}


	public virtual void createMapIcon_next (int x, int z)
	{
		string key = x + " " + z;
		// もしまだマップに無いなら生成(通っていないが、周りには道が続いている事と知る)
		if(this._iconSettingFlags[key] == null)
		{
			// Only empty cells are touched, so a neighbour already passed (2) or marked boss (3)
			// is never downgraded to 1.
			this._iconSettingFlags[key] = 1;

			GameObject mapIconObj = (UnityEngine.Object.Instantiate(Resources.Load("MapIcon"), this._mapIcons.transform) as GameObject);
			Vector3 localPosition = mapIconObj.transform.localPosition;
			localPosition.x = x;
			localPosition.y = z;
			localPosition.z = 0;
			mapIconObj.transform.localPosition = localPosition;
			Vector3 localScale = mapIconObj.transform.localScale;
			localScale.x = 1;
			localScale.y = 1;
			localScale.z = 1;
			mapIconObj.transform.localScale = localScale;
			//アルファをハーフに
			float alpha = 0.5f;
			Color color = (mapIconObj.GetComponent(typeof(Image)) as Image).color;
			color.a = alpha;
			(mapIconObj.GetComponent(typeof(Image)) as Image).color = color;

			// ディクショナリの登録
			this._iconObjs[key] = mapIconObj;
		}
	}


	public virtual void mapIconEvent_Boss (int x, int z)
	{
		string key = (x + " " + z);
		// If no icon was ever created at this cell, nothing happens and the status stays unset.
		if((this._iconObjs[key] as GameObject) != null)
		{
			// 状態を踏破済みボス戦場に
			this._iconSettingFlags[key] = 3;

			Image img = (this._iconObjs[key] as GameObject).GetComponent(typeof(Image)) as Image;
			int r = 1;
			var color = img.color;// 代入する時だけこういう事するんだって。
			color.r = r;
			img.color = color;

			int g = 0;
			var color1 = img.color;
			color1.g = g;
			img.color = color1;

			int b = 0;
			var color2 = img.color;
			color2.b = b;
			img.color = color2;
		}
	}


	public virtual Boo.Lang.Hash getMapIconStatus ()
	{
		// Returns the live table itself, so callers that change it change what the create methods
		// see.
		return this._iconSettingFlags;
	}
}
