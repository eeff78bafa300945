/*
 * Plays a battle effect in which stone spreads over the active character as its life falls, using
 * camera moves, particles, sounds and spawned text objects. Awake and Start look up and cache the
 * scene objects that every later method uses, so both must run before startEffect. startEffect
 * works out how many new stone stages to add and runs an intro. It then hands off to startEffect2,
 * which schedules those stages and the text bursts on the shared TimerFunc, and that chains into
 * startEffect3, which plays the outro and calls the completion callback. A ClickEvent overlay lets
 * a click jump ahead in each phase, and _stoneCount carries over between calls so each run
 * continues from the previous stage.
 */
using UnityEngine;
using System;
using Boo.Lang;

[System.Serializable]
public class SceneBattle_Effect : MonoBehaviour {

public GameObject[] _mojiObjs;
/// <summary>
/// Maps each prefab's name to its index in _mojiObjs; built in Awake and read by createMojiObj.
/// </summary>
private Hash _mojiObjNameToIDs = new Hash();
/// <summary>
/// Reused for every spawned text object; only x and y are written, so z stays 0.
/// </summary>
private Vector3 _mojiObjPosition = new Vector3();
private EffectFilm _effectFilm;
private SerifWindow _serifWindow;
private ClickEvent _clickEvent;
private GameObject _stage;
private ParticleSystem _particle;
private TimerFunc _timerFunc;
private Vector3 _position = new Vector3 ();
private CharacterCamera _characterCamera;
private GameObject _mojiCamera;
private GameObject _characterBody;
private GameObject _characterFace;
private GameObject _characterEfffect;
private GameObject _stone;
private GameObject _tear;
private GameObject _hitAreas;
/// <summary>
/// Number of new stone stages for the current startEffect call.
/// </summary>
private int _stoneEffectLength;
private int _stoneEffectLengthAll;
/// <summary>
/// Running delay for the next scheduled stage; it resets to 0 before each batch and grows by 0.3
/// per stage.
/// </summary>
private float _stoneEffectTime;
/// <summary>
/// Total stages shown so far, which is also the number of the next stage sprite; nothing in this
/// class resets it.
/// </summary>
private int _stoneCount;
private int _lifePercent;
private int _saveLifePercent = 100;
/// <summary>
/// Called once the sequence ends, either normally or through a click skip.
/// </summary>
private ICallable _completeFunc;

private String[] _texts;

private String _faceImageName;

private String[] _faceImageNames;


private int _serifCount;

private int _saveSerifNum = -1;

private AudioSource _audioSource_Effect_Dokun;
private AudioSource _audioSource_Effect_Pikipaki;


	/// <summary>
	/// Wraps an Action as an ICallable so lambdas can be handed to TimerFunc, ClickEvent and
	/// CharacterCamera; any call arguments are ignored and the result is null.
	/// </summary>
	private class Callable : ICallable {
		private readonly Action _func;

		public Callable(Action func){
			_func = func;
		}

		public object Call(object[] args){
			_func();
			return null;
		}
	}

	// Use this for initialization
	public virtual void Awake () {		
		
		var canvas = GameObject.Find("Canvas").transform;
		var effects = GameObject.Find("Efffects").transform;
		
		// If two prefabs share a name, the later index overwrites the earlier one.
		for(var i = 0; i < _mojiObjs.Length; i++){
			_mojiObjNameToIDs[_mojiObjs[i].name] = i;
		}
		
		_characterCamera = (CharacterCamera) GameObject.Find("Character_Camera").GetComponent(typeof(CharacterCamera));
		_characterCamera.gameObject.SetActive(false);

		_mojiCamera = GameObject.Find("Moji_Camera");
		_mojiCamera.SetActive(false);

		_effectFilm = (EffectFilm)canvas.Find("CharacterEfffectFilm").GetComponent(typeof(EffectFilm));
		_effectFilm.gameObject.SetActive(false);
		
		_clickEvent = (ClickEvent)canvas.Find("ClickEvent").GetComponent(typeof(ClickEvent));
		_clickEvent.gameObject.SetActive(false);

		
		_particle = (ParticleSystem) effects.Find("Particle").GetComponent(typeof(ParticleSystem));
		
		// TimerFunc is added here and then fetched, so every delayed call in this class goes
		// through this one instance, which effectStop can cancel in one step.
		gameObject.AddComponent<TimerFunc>();
		_timerFunc = (TimerFunc) GetComponent(typeof(TimerFunc));
		_timerFunc.setLength(100);

		effects.Find("Characters").gameObject.SetActive(true);
		
		
		_characterEfffect = effects.Find("CharacterEfffect").gameObject;
		_characterEfffect.SetActive(true);
		
		// Particles stay stopped until startEffect2 plays them.
		_particle.Stop(true);

	}

	// Use this for initialization
	public virtual void Start () {
		
		_audioSource_Effect_Dokun = (AudioSource) GameObject.Find("SE/Effect_Dokun").GetComponent(typeof(AudioSource));
		_audioSource_Effect_Pikipaki = (AudioSource) GameObject.Find("SE/Effect_Pikipaki").GetComponent(typeof(AudioSource));
		
		var image = (UnityEngine.UI.Image) GameObject.Find("Canvas/Battle/Enemy/Character").GetComponent(typeof(UnityEngine.UI.Image));
		// Indexing [0] throws if no sprite exists under that resource name.
		image.sprite = Resources.LoadAll<Sprite>("BattleCharaE"+Common.getCharacterID())[0];
		
		var effects = GameObject.Find("Efffects").transform;
		
		// Expression prefix for the current character; stoneEffect appends a suffix that depends
		// on the stage.
		_faceImageName = "キャラクター_" + Common.getCharacterID() + "_表情_";
		
		
		GameObject characters = effects.Find("Characters").gameObject;

		int length = Common.getCharacterLength ();
		// Children are expected as Character_1 to Character_N; only the one matching the current
		// ID is shown and has its parts cached. Missing children are skipped, and if none matches,
		// the cached parts stay null.
		for(int i = 0; i < length; i++){
			int no = i+1;
			Transform child = characters.transform.Find ("Character_"+no);
			if(child != null){
				if(Common.getCharacterID () == no){
					child.gameObject.SetActive (true);
					_characterBody = child.Find ("CharacterBody").gameObject;
					
					_stone = child.Find ("Stone").gameObject;
					_stone.SetActive (false);

					_tear = child.Find ("Tear").gameObject;
					_tear.SetActive (false);
				
					_hitAreas = child.transform.Find ("HitAreas").gameObject;
				
					_characterFace = child.transform.Find ("Face").gameObject;
					_characterFace.SetActive(false);
				}else{
					child.gameObject.SetActive (false);
				}
			}
		}

	}

	

	
	/// <summary>
	/// Schedules one stage at the current _stoneEffectTime and then advances that time, so stages
	/// in one batch fire 0.3 s apart: three calls after a reset run at 0, 0.3 and 0.6 s.
	/// </summary>
	public virtual void stoneEffect(int num){
		_timerFunc.setFunc(new Callable(() => {
  			if(_hitAreas.transform.Find("HitArea_" + num)){
				_hitAreas.transform.Find("HitArea_" + num).gameObject.SetActive(true);
			}
			// Stage 0 only reveals the stone object with its existing sprite; later stages swap in
			// the numbered sprite, which must exist or the [0] index throws.
			if(num == 0){
				_stone.SetActive(true);
			}else{
				((SpriteRenderer)_stone.GetComponent(typeof(SpriteRenderer))).sprite = Resources.LoadAll<Sprite>("キャラクター_" + Common.getCharacterID() + "_石_" + num)[0];
			}
			
			
			// Stages 0–11, 12–29 and 30 and above each use a different expression suffix.
			if(num < 12){
				setCharacterFaceImage(_faceImageName+"驚");
			}else if(num < 30){
				setCharacterFaceImage(_faceImageName+"怒");
			}else{
				setCharacterFaceImage(_faceImageName+"悲");	
			}
			
		}), _stoneEffectTime);
		
		_stoneEffectTime += 0.3f;
	}
	

	/// <summary>
	/// Cancels running tweens, camera movement and every pending timer call; the skip handlers
	/// depend on this to drop stages that are still scheduled.
	/// </summary>
	protected virtual void effectStop(){
		iTween.Stop(gameObject);
		_characterCamera.stop();
		_timerFunc.stopAllFunc();
	}
	

	
	public virtual void startEffect(int lifePercent, ICallable func){
		_lifePercent = lifePercent;
		if(_lifePercent < 0){
			_lifePercent = 0;
		}
		// Target stages scale up to 36 at 0% life, minus those already shown. For example, life 40
		// with 10 shown gives 36*0.6-10=11.6, which truncates to 11. Life 100 gives a value of 0
		// or less.
		_stoneEffectLength = (int)((36 * ((100 - Convert.ToDouble(_lifePercent))/100)) - _stoneCount);
		
		// With nothing new to add, the whole effect is skipped and the callback runs at once.
		if(_stoneEffectLength > 0){
			_completeFunc = func;
			_effectFilm.gameObject.SetActive(true);
			setOrthographicSize(10);
			_characterCamera.gameObject.SetActive(true);		
			_characterCamera.setPosition(0, -50, 0);
			// The camera starts 50 units low and eases back over 1 s; then, after a 1.5 s delay,
			// one of three intros is picked from the state.
			_characterCamera.setMove(0, 0, 0, 1, "easeOutQuad", new Callable(() => {
	

				_timerFunc.setFunc(new Callable(() => {

					// First run only: a heartbeat effect, a sound and a camera shake through
					// positions spaced 0.16 s apart, then the character effect, which on finish
					// hides itself and continues to startEffect2.
					if(_stoneCount == 0){
						_mojiCamera.SetActive(true);
						((ImitationEfffect_Dokun)GameObject.Find("Efffects/ImitationEfffect_Dokun").GetComponent(typeof(ImitationEfffect_Dokun))).setAction();

						playSe_Effect_Dokun();
						_characterCamera.setPosition(0, -0.2f, 0, 0.16f);
						_characterCamera.setPosition(-0.3f, 0.4f, 0, 0.32f);
						_characterCamera.setPosition(-0.1f, 0.1f, 0, 0.48f);
						_characterCamera.setPosition(-0.2f, -0.5f, 0, 0.64f);
						_characterCamera.setPosition(0.2f, -0.3f, 0, 0.8f);
						_characterCamera.setPosition(0, 0, 0, 0.96f);
						
						((CharacterEfffect)_characterEfffect.GetComponent(typeof(CharacterEfffect))).setAction(Common.getCharacterID(), new Callable(() => {
						
							_characterEfffect.SetActive(false);
							_mojiCamera.SetActive(false);
							startEffect2();

						}));
						
					}else if(_lifePercent < 50){
						
						iTween.ValueTo(gameObject, iTween.Hash("from", 10, "to", 5, "time", 1, "onupdate", "setOrthographicSize"));
						_characterCamera.setMove(0, 2.5f, 0, 0.5f, 1, "linear", new Callable(() => {
								_timerFunc.setFunc(new Callable(startEffect2), 1);
						}));
						
					}else{
						startEffect2();
					}
									
				}), 1.5f);
			}));
			
			int max = 0;
			Vector3 offsetPos = new Vector3();
			Vector3 saveOffsetPos = new Vector3();
			
			// Skip handler for the intro. It disables itself, cancels everything pending and snaps
			// the camera to where the chosen intro branch would end, so startEffect2 starts from a
			// consistent view.
			_clickEvent.setFunc(new Callable(() => {
				_clickEvent.gameObject.SetActive(false);
				_clickEvent.setFunc(null);
				
				effectStop ();		
				((CharacterEfffect)_characterEfffect.GetComponent(typeof(CharacterEfffect))).stop();

				
				if(_stoneCount == 0){

					// Only y is reset; x and z keep their current values.
					offsetPos = _characterCamera.transform.position;
					offsetPos.y = 0;
					_characterCamera.transform.position = offsetPos;

				}else if(_lifePercent < 50){
										
					setOrthographicSize(5);
					_characterCamera.setPosition(0, 2.5f, 0);
				
				}else{
				
					saveOffsetPos = _characterCamera.transform.position;
					saveOffsetPos.y = max;
					_characterCamera.transform.position = saveOffsetPos;
				}
			
				startEffect2();
			
			}));
			
			_clickEvent.gameObject.SetActive(true);
			
			
		}else{
			if(func != null)func.Call(new object[0]);
		}
	}
	
	// stoneAppearEffect
	public virtual void startEffect2(){
		
		// startEffect2 can be reached from a timer or a click, so the overlay is disabled and its
		// handler cleared to stop a second entry.
		_clickEvent.gameObject.SetActive(false);
		_clickEvent.setFunc(null);
		

		// Resets the delay so the new batch begins immediately.
		_stoneEffectTime = 0;
		
		_particle.Play(true);
		// Stage numbers continue from _stoneCount; for example, 10 shown plus 11 new schedules
		// stages 10 to 20.
		for(int i = 0; i < _stoneEffectLength; i++){
			stoneEffect(_stoneCount);	
			_stoneCount++;
		
		}

		_mojiCamera.SetActive(true);
		// One text burst per started ten stages, using integer division: 11 stages give 2 bursts
		// at 0 and 2 s, and 25 give 3 at 0, 2 and 4 s.
		int length = 1 + _stoneEffectLength/10;
		for(int i = 0; i < length; i++){
			if(i == 0){
				randomCreateMojiObj();
			}else{
				_timerFunc.setFunc(new Callable(randomCreateMojiObj), i * 2);

			}
		}
		
		// After the loop _stoneEffectTime equals 0.3 times the stage count, so the outro starts
		// 1.3 s after the last stage fires.
		_timerFunc.setFunc(new Callable(startEffect3), _stoneEffectTime + 1);

	}
	
	public virtual void startEffect3(){
		var time = 0.01f;
		// Size 10 means no zoom happened during the intro, so the zoom and camera moves run here
		// and the outro waits 3 s; otherwise it follows almost at once.
		if(_lifePercent >= 50 || getOrthographicSize() == 10){
			iTween.ValueTo(gameObject, iTween.Hash("from", 10, "to", 5, "time", 1, "onupdate", "setOrthographicSize"));
					
			_characterCamera.setMove(0, -5, 0, 1, "linear", new Callable(() => {
				_characterCamera.setMove(0, 2, 0, 1.5f, "linear", null);
			}));
			
			time = 3;
		}
		
		_timerFunc.setFunc(new Callable(() => {
			


			// With life left, the camera zooms back out after 2 s, moves away and, 1 s after that,
			// hides everything and calls the completion callback.
			if(_lifePercent > 0){
				_timerFunc.setFunc(new Callable(() => {

			
					
					iTween.ValueTo(gameObject, iTween.Hash("from", 5, "to", 10, "time", 0.5f, "onupdate", "setOrthographicSize"));
					
					_characterCamera.setMove(0, 0, 0, 0.5f, "linear", new Callable(() => {
						
						_characterCamera.setMove(0, 50, 0, 2, 0.5f, "easeInQuad", new Callable(() => {
						
							_timerFunc.setFunc(new Callable(() => {
								_characterCamera.gameObject.SetActive(false);
								_mojiCamera.SetActive(false);
								_effectFilm.gameObject.SetActive(false);
								_particle.Stop(true);
								_clickEvent.gameObject.SetActive(false);
								if(_completeFunc != null)_completeFunc.Call(new object[0]);
							}), 1);
						}));

						}));

					}), 2);
				
			}else{
				// At 0% life, seven more stages run from the current count with the crack sound,
				// 0.3 s apart. The body and face are hidden 2 s after the last scheduled delay,
				// then the same outro follows.
				_stoneEffectTime = 0;
				playSe_Pikipaki();
				for(var i = 0; i < 7; i++){
					stoneEffect(_stoneCount);
					_stoneCount++;
					
				}
				
				_timerFunc.setFunc(new Callable(() => {
					_characterBody.SetActive(false);
					_characterFace.SetActive(false);

					iTween.ValueTo(gameObject, iTween.Hash("from", 5, "to", 10, "time", 0.5f, "onupdate", "setOrthographicSize"));
					
					_characterCamera.setMove(0, 0, 0, 0.5f, "linear", new Callable(() => {
						
						_characterCamera.setMove(0, 50, 0, 2, 0.5f, "easeInQuad", new Callable(() => {
							
							
							
							_timerFunc.setFunc(new Callable(() => {
								_characterCamera.gameObject.SetActive(false);
								_mojiCamera.SetActive(false);
								_effectFilm.gameObject.SetActive(false);
								_particle.Stop(true);
								_clickEvent.gameObject.SetActive(false);
								if(_completeFunc != null)_completeFunc.Call(new object[0]);
							}), 1);
						}));
					}));
					
				}),  _stoneEffectTime + 2);

			}
			

		}), time);
		

		// Skip handler for the outro: it cancels what is pending and performs the same teardown
		// and callback as the normal ending.
		_clickEvent.setFunc(new Callable(() => {
			_clickEvent.gameObject.SetActive(false);
			effectStop();		
				
			// effectStop
			_characterCamera.gameObject.SetActive(false);
			_mojiCamera.SetActive(false);
			_effectFilm.gameObject.SetActive(false);
			_particle.Stop(true);
			_clickEvent.gameObject.SetActive(false);
			if(_completeFunc != null)_completeFunc.Call(new object[0]);

		}));
		
		_clickEvent.gameObject.SetActive(true);

	}

	public virtual float getOrthographicSize(){
		return ((Camera)_characterCamera.GetComponent(typeof(Camera))).orthographicSize;
	}
	
	
	/// <summary>
	/// iTween.ValueTo calls this by name through "onupdate", so renaming it breaks the zoom tweens.
	/// </summary>
	public virtual void setOrthographicSize(float num){
		((Camera)_characterCamera.GetComponent(typeof(Camera))).orthographicSize = num;
	}
	
	/// <summary>
	/// Color is a struct, so the modified copy must be written back to the renderer.
	/// </summary>
	public virtual void setStoneAlpha(float a){
		var color = ((SpriteRenderer)_stone.GetComponent(typeof(SpriteRenderer))).color;
		color.a = a;
		((SpriteRenderer)_stone.GetComponent(typeof(SpriteRenderer))).color = color;
	}
	
	public virtual void setTearAlpha(float a){
		var color = ((SpriteRenderer)_tear.GetComponent(typeof(SpriteRenderer))).color;
		color.a = a;
		((SpriteRenderer)_tear.GetComponent(typeof(SpriteRenderer))).color = color;
	}

	/// <summary>
	/// Shows the first sprite found under the name; if none exists, the face is hidden instead of
	/// keeping a stale image.
	/// </summary>
	public virtual void setCharacterFaceImage(string name){
		if(Resources.LoadAll<Sprite>(name).Length > 0){
			_characterFace.SetActive(true);
			((SpriteRenderer)_characterFace.GetComponent(typeof(SpriteRenderer))).sprite = Resources.LoadAll<Sprite>(name)[0];
		}else{
			_characterFace.SetActive(false);
		}
	}
	
	/// <summary>
	/// Position and prefab are resolved when the timer fires; the shared _mojiObjPosition is
	/// written just before Instantiate uses it.
	/// </summary>
	public virtual void createMojiObj(string name, float x, float y, float delay){
		_timerFunc.setFunc(new Callable(() => {
			_mojiObjPosition.x = x;
			_mojiObjPosition.y = y;
			Instantiate(_mojiObjs[Convert.ToInt32(_mojiObjNameToIDs[name])], _mojiObjPosition, Quaternion.identity);
		}), delay);
	}
	
	public virtual void randomCreateMojiObj(){

		bool isDistributionLeft = false;
		bool isDistributionRight = false;

		// The integer Range excludes its upper bound, so 0, 1 and 2 choose left, right or both
		// sides.
		int count = UnityEngine.Random.Range(0, 3);
		if(count == 0){
			isDistributionLeft = true;
			isDistributionRight = false;
		}else if(count == 1){
			isDistributionLeft = false;
			isDistributionRight = true;
		}else if(count == 2){
			isDistributionLeft = true;
			isDistributionRight = true;
		}
		

		if(isDistributionLeft == true){
			// Picks one of eight left layouts; the right-side layouts below mostly mirror these x
			// values.
			count = UnityEngine.Random.Range(0, 8);
			if(count == 0){
				createMojiObj("Moji_Pi", -11.36f, 4.99f, 0);
				createMojiObj("Moji_Ki", -8.5f, 0, 0.2f);
				createMojiObj("Moji_Ki", -10.6f, -5.12f, 0.2f);
			}else if(count == 1){
				createMojiObj("Moji_Pa", -11.36f, 4.99f, 0);
				createMojiObj("Moji_Ki", -8.5f, 0, 0.2f);
				createMojiObj("Moji_Ki", -10.6f, -5.12f, 0.2f);
			}else if(count == 2){
				createMojiObj("Moji_Pi", -7.52f, 1.1f, 0);
				createMojiObj("Moji_Ki", -5.59f, -4.53f, 0.2f);
				createMojiObj("Moji_Pi", -14.32f, 5.76f, 0.4f);
				createMojiObj("Moji_Ki", -11.6f, 0, 0.6f);
			}else if(count == 3){
				createMojiObj("Moji_Pa", -7.52f, 1.1f, 0);
				createMojiObj("Moji_Ki", -5.59f, -4.53f, 0.2f);
				createMojiObj("Moji_Pa", -14.32f, 5.76f, 0.4f);
				createMojiObj("Moji_Ki", -11.6f, 0, 0.6f);
			}else if(count == 4){
				createMojiObj("Moji_Pi", -7.52f, 1.1f, 0);
				createMojiObj("Moji_Ki", -5.59f, -4.53f, 0.2f);
				createMojiObj("Moji_Pa", -14.32f, 5.76f, 0.4f);
				createMojiObj("Moji_Ki", -11.6f, 0, 0.6f);
			}else if(count == 5){
				createMojiObj("Moji_Pa", -7.52f, 1.1f, 0);
				createMojiObj("Moji_Ki", -5.59f, -4.53f, 0.2f);
				createMojiObj("Moji_Pi", -14.32f, 5.76f, 0.4f);
				createMojiObj("Moji_Ki", -11.6f, 0, 0.6f);
			}else if(count == 6){
				createMojiObj("Moji_Pi", -8.6f, 3.17f, 0);
				createMojiObj("Moji_Ki", -11.18f, -4.3f, 0.2f);
			}else if(count == 7){
				createMojiObj("Moji_Pa", -8.6f, 3.17f, 0);
				createMojiObj("Moji_Ki", -11.18f, -4.3f, 0.2f);
			}
		}
		if(isDistributionRight == true){
			count = UnityEngine.Random.Range(0, 8);
			if(count == 0){
				createMojiObj("Moji_Pi", 11.36f, 4.99f, 0);
				createMojiObj("Moji_Ki", 8.5f, 0, 0.2f);
				createMojiObj("Moji_Ki", 10.6f, -5.12f, 0.2f);
			}else if(count == 1){
				createMojiObj("Moji_Pa", 11.36f, 4.99f, 0);
				createMojiObj("Moji_Ki", 8.5f, 0, 0.2f);
				createMojiObj("Moji_Ki", 10.6f, -5.12f, 0.2f);
			}else if(count == 2){
				createMojiObj("Moji_Pi", 14.32f, 1.1f, 0);
				createMojiObj("Moji_Ki", 11.6f, -4.53f, 0.2f);
				createMojiObj("Moji_Pi", 7.52f, 5.76f, 0.4f);
				createMojiObj("Moji_Ki", 5.59f, 0, 0.6f);
			}else if(count == 3){
				createMojiObj("Moji_Pa", 14.32f, 1.1f, 0);
				createMojiObj("Moji_Ki", 11.6f, -4.53f, 0.2f);
				createMojiObj("Moji_Pa", 7.52f, 5.76f, 0.4f);
				createMojiObj("Moji_Ki", 5.59f, 0, 0.6f);
			}else if(count == 4){
				createMojiObj("Moji_Pi", 14.32f, 1.1f, 0);
				createMojiObj("Moji_Ki", 11.6f, -4.53f, 0.2f);
				createMojiObj("Moji_Pa", 7.52f, 5.76f, 0.4f);
				createMojiObj("Moji_Ki", 5.59f, 0, 0.6f);
			}else if(count == 5){
				createMojiObj("Moji_Pa", 14.32f, 1.1f, 0);
				createMojiObj("Moji_Ki", 11.6f, -4.53f, 0.2f);
				createMojiObj("Moji_Pi", 7.52f, 5.76f, 0.4f);
				createMojiObj("Moji_Ki", 5.59f, 0, 0.6f);
			}else if(count == 6){
				createMojiObj("Moji_Pi", 11.18f, 3.17f, 0);
				createMojiObj("Moji_Ki", 8.6f, -4.3f, 0.2f);
			}else if(count == 7){
				createMojiObj("Moji_Pa", 11.18f, 3.17f, 0);
				createMojiObj("Moji_Ki", 8.6f, -4.3f, 0.2f);
			}
		}
		
		
		
		// One crack sound per burst, however many objects were scheduled.
		playSe_Pikipaki();
		
	}
	
	public virtual void playSe_Effect_Dokun()
	{
		// Unity's bool conversion skips playback when the audio source was not found in Start.
		if(_audioSource_Effect_Dokun)_audioSource_Effect_Dokun.Play();
	}
	
	
	public virtual void playSe_Pikipaki()
	{
		if(_audioSource_Effect_Pikipaki)_audioSource_Effect_Pikipaki.Play();
	}

}
