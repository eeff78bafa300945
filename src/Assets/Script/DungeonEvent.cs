/*
 * A collectible dungeon event marker with a spinning box, particles, a light and a type-specific
 * icon. endAction plays the pickup sequence: it stops tweens, fades the light out, hides visuals,
 * then destroys the object.
 */
using UnityEngine;

[System.Serializable]
public class DungeonEvent : MonoBehaviour {
	public string _type;
	public int _id;
	public string _text;
	private GameObject _cube;
	private GameObject _eventIcon;
	private Light _light;
	//============================================================
	// 初期化
	//============================================================
	public DungeonEvent() {
		_type = string.Empty;
		_text = string.Empty;
	}
	public void Awake(){
		// Effect setup only happens when Particle_A exists. Otherwise _cube and _light stay null.
		if (transform.Find("Effect/Particle_A")) {
			_cube = transform.Find("Effect/Box").gameObject;
			_light = (Light) transform.Find("Effect/Light").gameObject.GetComponent("Light");

			rotationImageObj();
		}
	}
	protected void rotationImageObj(){
		// Spins the box 180° on local x every 2 s, linearly and looping forever.
		iTween.RotateAdd(_cube, iTween.Hash("x", 180, "time", 2, "islocal", true, "loopType", "loop", "easeType", "linear"));	
	}
	//============================================================
	// 取得した時の動き
	//============================================================
	public void endAction(){
		iTween.Stop(_cube);
		iTween.Stop(gameObject);

		// iTween calls lightIntensity each update with values from 8 to 0 over 0.5 s, then calls
		// _end. These methods are found by name, so renaming them breaks the fade and the destroy.
		iTween.ValueTo( gameObject, iTween.Hash("from", 8, "to", 0, "time", 0.5f, "onupdate", "lightIntensity", "oncomplete", "_end"));

		(transform.Find("Effect/Particle_A").gameObject.GetComponent("ParticleSystem") as ParticleSystem).Stop();
		(transform.Find("Effect/Particle_B").gameObject.GetComponent("ParticleSystem") as ParticleSystem).Stop();
		_cube.SetActive(false);
		transform.Find("Effect/EventIcon").gameObject.SetActive(false);
	}
	protected void lightIntensity(float num){
		_light.intensity = num;
	}
	protected void _end(){
		Destroy(gameObject);
	}
	//============================================================
	// 種類ごとの見た目
	//============================================================
	public string getType() {
		return _type;
	}
	public void setType(string type){
		_type = type;
		if (type != string.Empty) {
			// The icon prefab is chosen by type, for example "Prefab/DungeonEventIcon_" plus the
			// type. An empty type creates no icon.
			var obj = Instantiate(Resources.Load("Prefab/DungeonEventIcon_" + type)) as GameObject;
			obj.transform.parent = transform.Find ("Effect").transform;
			// Local x and z are zeroed to centre the icon under Effect, and its prefab y offset is
			// kept.
			var localPositionX = obj.transform.localPosition;
			localPositionX.x = 0;
			obj.transform.localPosition = localPositionX;
			var localPositionZ = obj.transform.localPosition;
			localPositionZ.z = 0;
			obj.transform.localPosition = localPositionZ;
			// This name lets endAction find and hide the icon.
			obj.name = "EventIcon";
		}
	}
	public int getID(){
		return _id;
	}
	public void setID(int id){
		 _id = id;
	}
	public string getText(){
		return _text;
	}
	public void setText(string text){
		_text = text;
	}
	//============================================================
	// 表示有無
	//============================================================
	public void setActive(bool flag){
		gameObject.SetActive(flag);
	}
}
