/*
 * Tiles this object's renderer material to show one cell of a grid-shaped texture. Each Update
 * truncates the float inspector fields to ints and applies them through setTextureOffsetNums,
 * which caches the last values so the material changes only when they do; setMaterial swaps the
 * material and clears that cache.
 */
using System;
using UnityEngine;

[Serializable]
public class UVSetting : MonoBehaviour
{
	public virtual void Start()
	{
		_material = GetComponent<Renderer>().material;
	}

	public virtual void Update()
	{
		setTextureOffsetNums((int)offsetX, (int)offsetY, (int)lengthX, (int)lengthY);
	}

	public virtual void setMaterial(int num)
	{
		if (((materials != null) ? materials.Length : 0) > 0 && num >= 0 && num < ((materials != null) ? materials.Length : 0))
		{
			GetComponent<Renderer>().material = materials[num];
			_material = GetComponent<Renderer>().material;
			// Invalidates the cached length so the next Update reapplies scale and offset to the
			// new material.
			_saveLengthX = -1;
		}
	}

	public virtual void setTextureOffsetNums(int x, int y, int lengthX, int lengthY)
	{
		if (_saveLengthX != lengthX || _saveLengthY != lengthY)
		{
			_saveLengthX = lengthX;
			_saveLengthY = lengthY;
			// Offset depends on scale, so this forces the offset to be recomputed too.
			_saveOffsetX = -1;
			_scale.x = 1.0f / lengthX;
			_scale.y = 1.0f / lengthY;
			_material.SetTextureScale("_MainTex", _scale);
		}
		if (_saveOffsetX != x || _saveOffsetY != y)
		{
			_saveOffsetX = x;
			_saveOffsetY = y;
			_offset.x = _scale.x * x;
			_offset.y = _scale.y * y;
			// Flips rows so row 0 is the top: with lengthY 4 and y 0, offset is 1 - 0 - 0.25 =
			// 0.75.
			_offset.y = 1.0f - _offset.y - _scale.y;
			_material.SetTextureOffset("_MainTex", _offset);
		}
	}

	public float offsetX;

	public float offsetY;

	public float lengthX;

	public float lengthY;

	public Material[] materials;

	private int _saveLengthX;

	private int _saveLengthY;

	private int _saveOffsetX;

	private int _saveOffsetY;

	private Vector2 _offset;

	private Vector2 _scale;

	private Material _material;

	public UVSetting()
	{
		lengthX = 1f;
		lengthY = 1f;
		_saveLengthX = -1;
		_saveLengthY = -1;
		_saveOffsetX = -1;
		_saveOffsetY = -1;
		_offset = default(Vector2);
		_scale = default(Vector2);
	}

	public virtual void Main()
	{
	}
}
