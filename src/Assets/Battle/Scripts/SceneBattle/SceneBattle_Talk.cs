/*
 * Shows the scene conversation window at the start or end of a battle and loads the matching talk
 * data once the window has animated open. When the dialogue ends, it hides the window and the
 * canvas before running the caller's callback.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class SceneBattle_Talk : MonoBehaviour {
	public int _debug_TalkID;
	private int _talkModeID;
	private Transform _canvasTalk;
	private SerifWindow_Talk _serifWindow;
	private ParticleSystem _particle;
	
	public virtual void Awake(){
		_canvasTalk = GameObject.Find("Canvas_Talk").transform;
		_serifWindow = (SerifWindow_Talk)_canvasTalk.Find("SerifWindow").GetComponent(typeof(SerifWindow_Talk));
		
	}
	
	public virtual void startTalkEffect(ICallable func) {
		_talkModeID = 1;
		talkEffect(func);
	}
	
	public virtual void endTalkEffect(ICallable func) {
		_talkModeID = 2;
		talkEffect(func);
	}
	
	private  void talkEffect(ICallable func) {
		
		if(_debug_TalkID > 0) {
			// デバッグ用
			Common.setSceneTalkID(_debug_TalkID);
		}
		_canvasTalk.gameObject.SetActive(true);
		_serifWindow.init();
		_serifWindow.getSerifWindow().setWindowVisibleAnimation(true, new CallableAction(delegate() {
			// Mode 1 is the opening talk and 2 the closing one; for example, talk ID 3 at start
			// loads "SceneTalk/SceneTalk_3_1". _talkModeID is read only when the open animation
			// ends.
			_serifWindow.setData("SceneTalk/SceneTalk_" + Common.getSceneTalkID() + "_" + _talkModeID);
		}));
		_serifWindow.setEndFunc(delegate() {
			_serifWindow.getSerifWindow().setWindowVisibleAnimation(false, new CallableAction(delegate() {
				_canvasTalk.gameObject.SetActive(false);
				if(func != null) func.Call(new object[0]);
			}));
			
		});
	}
	
	
	public virtual void Main(){}
}
