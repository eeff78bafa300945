/*
 * Drives the battle score panels for the player and the enemy. Each panel grows from zero height,
 * then its counter is shown and animated to the given score, and the caller's callback runs when
 * the counter fires its own callback. The closing effect hides both counters, flattens both panels
 * and calls back after the same 0.2 second span. All three effects store their callback in the
 * single _func field, so a later call replaces any callback not yet run.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class SceneBattle_Score : MonoBehaviour {
	private GameObject _scorePlayer;
	private GameObject _scoreEnemy;
	private NumberCount _scorePlayerNumberCount;
	private NumberCount _scoreEnemyNumberCount;
	private int _scorePlayerNum;
	private int _scoreEnemyNum;
	/// <summary>
	/// Completion callback shared by the player, enemy and end effects; when it is null, nothing is
	/// called.
	/// </summary>
	private ICallable _func;
	/// <summary>
	/// Child names must match the hierarchy: a missing child makes Find return null, and the
	/// following .gameObject access then throws. Panels and counters all start hidden until an
	/// effect shows them.
	/// </summary>
	public virtual void Awake() {
		_scorePlayer = transform.Find("ScoreP").gameObject;
		_scoreEnemy = transform.Find("ScoreE").gameObject;
		_scorePlayerNumberCount = (NumberCount)_scorePlayer.transform.Find("ScoreCount").GetComponent(typeof(NumberCount));
		_scoreEnemyNumberCount = (NumberCount)_scoreEnemy.transform.Find("ScoreCount").GetComponent(typeof(NumberCount));
		_scorePlayer.SetActive(false);
		_scoreEnemy.SetActive(false);
		_scorePlayerNumberCount.gameObject.SetActive(false);
		_scoreEnemyNumberCount.gameObject.SetActive(false);
	}
	
	public virtual void initScore() {
		_scorePlayerNumberCount.setNum(0);
		_scoreEnemyNumberCount.setNum(0);
	}
	
	public virtual void scorePlayerEffect(int num, ICallable func) {
		_func = func;
		_scorePlayerNum = num;
		_scorePlayer.SetActive(true);
		float activeScaleY = 0;
		_scorePlayer.transform.localScale = new Vector3(_scorePlayer.transform.localScale.x, activeScaleY, _scorePlayer.transform.localScale.z);
		// A zero-length move on this object serves as a 0.2 second timer. iTween sends oncomplete
		// to the tweened object, so playerScaleComp runs as the 0.2 second scale-in below ends.
		iTween.MoveTo(gameObject, iTween.Hash("time", 0, "delay", 0.2f, "oncomplete", "playerScaleComp"));
		iTween.ScaleTo(_scorePlayer, iTween.Hash("y", 1, "time", 0.2f, "easeType", "linear"));
	}
	
	public virtual void playerScaleComp() {
		_scorePlayerNumberCount.gameObject.SetActive(true);
		_scorePlayerNumberCount.setNumEffect(_scorePlayerNum);
		// The wrapper reads _func only when the counter fires it, so it calls whatever callback is
		// current at that moment.
		_scorePlayerNumberCount.setFunc(new CallableAction(delegate() {
			if(_func != null) {
				_func.Call(new object[0]);
			}
		}));
	}
	
	public virtual void scoreEnemyEffect(int num, ICallable func) {
		_func = func;
		_scoreEnemyNum = num;
		_scoreEnemy.SetActive(true);
		float activeScaleY = 0;
		_scoreEnemy.transform.localScale = new Vector3(_scoreEnemy.transform.localScale.x, activeScaleY, _scoreEnemy.transform.localScale.z);
		iTween.MoveTo(gameObject, iTween.Hash("time", 0, "delay", 0.2f, "oncomplete", "enemyScaleComp"));
		iTween.ScaleTo(_scoreEnemy, iTween.Hash("y", 1, "time", 0.2f, "easeType", "linear"));
	}
	
	public virtual void enemyScaleComp() {
		_scoreEnemyNumberCount.gameObject.SetActive(true);
		_scoreEnemyNumberCount.setNumEffect(_scoreEnemyNum);
		_scoreEnemyNumberCount.setFunc(new CallableAction(delegate() {
			if(_func != null) {
				_func.Call(new object[0]);
			}
		}));
	}
	
	public virtual void scoreEndEffect(ICallable func) {
		_func = func;
		_scorePlayerNumberCount.gameObject.SetActive(false);
		_scoreEnemyNumberCount.gameObject.SetActive(false);
		iTween.MoveTo(gameObject, iTween.Hash("time", 0, "delay", 0.2f, "oncomplete", "scoreEndEffectComp"));
		
		iTween.ScaleTo(_scorePlayer, iTween.Hash("y", 0, "time", 0.2f, "easeType", "linear"));
		iTween.ScaleTo(_scoreEnemy, iTween.Hash("y", 0, "time", 0.2f, "easeType", "linear"));
	}
	
	public virtual void scoreEndEffectComp() {
		if(_func != null) _func.Call(new object[0]);
	}
	
	public virtual void Main(){}
}
