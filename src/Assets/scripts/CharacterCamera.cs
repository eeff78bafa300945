/*
 * Moves this object, and _position mirrors where it is or is heading. Immediate setters write the
 * transform and _position together. The delayed overloads use a zero-time iTween move that jumps
 * after the delay and then sync _position in addPositionComp. setMove tweens to an absolute target
 * and runs the stored callback at the end. Relative moves add to _position, not to the live
 * transform, so they build on the last known target.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CharacterCamera : MonoBehaviour
{
	Vector3 _position;

	TimerFunc _timerFunc;

	Boo.Lang.ICallable _func;

	public CharacterCamera()
	{
		this._position = default(Vector3);
	}

	public virtual void Start()
	{
		// Seeds _position from the scene placement so the first setAddPosition has a base.
		_position.x = transform.position.x;
		_position.y = transform.position.y;
		_position.z = transform.position.z;
	}
	
	/// <summary>
	/// Despite the name, returns the current world x and changes nothing; setPositionY and
	/// setPositionZ do the same for y and z.
	/// </summary>
	public virtual float setPositionX()
	{
		return transform.position.x;
	}
	
	public virtual float setPositionY()
	{
		return transform.position.y;
	}
	
	public virtual float setPositionZ()
	{
		return transform.position.z;
	}
	
	public virtual void setPosition(float x, float y, float z)
	{
		_position.x = x;
		_position.y = y;
		_position.z = z;
		Vector3 position = transform.position;
		position.x = x;
		transform.position = position;
		position = transform.position;
		position.y = y;
		transform.position = position;
		position = transform.position;
		position.z = z;
		transform.position = position;
	}
	
	public virtual void setPosition(float x, float y, float z, float time)
	{
		// _position is not updated until addPositionComp runs, so a setAddPosition made during the
		// delay still adds to the old base.
		iTween.MoveTo(gameObject, iTween.Hash("x", x, "y", y, "z", z, "time", 0, "delay", time, "oncomplete", "addPositionComp"));
	}
	
	public virtual void setAddPosition(float x, float y, float z)
	{
		// For example, with _position (0, 0, -10), setAddPosition(1, 2, 0) places the object at
		// (1, 2, -10).
		_position.x = _position.x + x;
		_position.y = _position.y + y;
		_position.z = _position.z + z;
		Vector3 position = transform.position;
		position.x = _position.x;
		transform.position = position;
		position = transform.position;
		position.y = _position.y;
		transform.position = position;
		position = transform.position;
		position.z = _position.z;
		transform.position = position;
	}
	
	public virtual void setAddPosition(float x, float y, float z, float time)
	{
		// The target is computed from _position when the call is made, not when the delayed jump
		// happens.
		iTween.MoveTo(gameObject, iTween.Hash("x", _position.x + x, "y", _position.y + y, "z", _position.z + z, "time", 0, "delay", time, "oncomplete", "addPositionComp"));
	}
	
	/// <summary>
	/// Called by name from iTween's oncomplete, so the method must keep this name.
	/// </summary>
	protected virtual void addPositionComp()
	{
		_position.x = transform.position.x;
		_position.y = transform.position.y;
		_position.z = transform.position.z;
	}
	
	/// <summary>
	/// _position is set to the destination before the tween starts, so relative calls made during
	/// the move use the target, not the live position.
	/// </summary>
	public virtual void setMove(float x, float y, float z, float time, string easeType, Boo.Lang.ICallable func)
	{
		_func = func;
		_position.x = x;
		_position.y = y;
		_position.z = z;
		iTween.MoveTo(gameObject, iTween.Hash("position", _position, "time", time, "easeType", easeType, "oncomplete", "moveComp"));
	}
	
	public virtual void setMove(float x, float y, float z, float time, float delay, string easeType, Boo.Lang.ICallable func)
	{
		_func = func;
		_position.x = x;
		_position.y = y;
		_position.z = z;
		iTween.MoveTo(gameObject, iTween.Hash("position", _position, "time", time, "delay", delay, "easeType", easeType, "oncomplete", "moveComp"));
	}
	
	protected virtual void moveComp()
	{
		if (_func != null)
		{
			_func.Call(new object[0]);
		}
	}
	
	/// <summary>
	/// Stops tweens on this object only; a pending moveComp or addPositionComp then never runs, and
	/// _position keeps the last target.
	/// </summary>
	public virtual void stop()
	{
		iTween.Stop(gameObject);
	}
	
	public virtual void Main()
	{
	}
	
}
