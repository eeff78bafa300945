/*
 * Keeps a single background-music source across scenes. The first instance stores its AudioSource
 * in Common.bgm and survives scene loads, and any later copy destroys its own GameObject.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Bgm : MonoBehaviour
{
	public Bgm()
	{
	}
	
	public virtual void Awake()
	{
		if (!Common.bgm)
		{
			Common.bgm = GetComponent(typeof(AudioSource)) as AudioSource;
			DontDestroyOnLoad(this);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	public virtual void Main()
	{
	}
	
}
