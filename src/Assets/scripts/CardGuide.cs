/*
 * Exposes a card's numeric type and id, held in public serialized fields, through plain getter
 * methods.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CardGuide : MonoBehaviour
{
	public int _type;

	public int _id;

	public CardGuide()
	{
	}
	
	public virtual int getType()
	{
		return _type;
	}
	
	public virtual int getID()
	{
		return _id;
	}
	
	public virtual void Main()
	{
	}
	
}
