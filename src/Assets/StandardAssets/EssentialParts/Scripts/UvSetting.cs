/*
 * Shows one cell of a texture split into a lengthX by lengthY grid by setting the _MainTex scale
 * and offset, and can mirror the object horizontally. Awake caches the material and the starting x
 * scale. Each setter stores its value in the public fields and then goes through
 * setTextureOffsetNums, which skips material writes when nothing changed.
 */
using UnityEngine;

/**
 * UV設定
 * 複数のuvの入力が可能
 */
[System.Serializable]
public class UvSetting : MonoBehaviour
{
    public float    offsetX;                          // X：位置
    public float    offsetY;                          // Y：位置
    public float    lengthX = 1;                      // X：分割数
    public float    lengthY = 1;                      // Y：分割数

    // save
    private int     _saveLengthX = -1;
    private int     _saveLengthY = -1;
    private int     _saveOffsetX = -1;
    private int     _saveOffsetY = -1;

    private Vector2 _offset = new Vector2(0, 0);
    private Vector2 _scale = new Vector2(0, 0);

    private float   _initScaleX;
    private Renderer _renderer;
    private Material _material;

    public virtual void Awake()
    {
        _renderer = (Renderer)GetComponent(typeof(Renderer));
        // Renderer.material gives this renderer its own material instance, so changing UVs here
        // leaves other objects sharing the material untouched.
        _material = _renderer.material;

        _initScaleX = this.transform.localScale.x;

        setTextureOffsetNums((int)offsetX, (int)offsetY, (int)lengthX, (int)lengthY);
    }

    // uvを反映
    public virtual void setTextureOffsetNums(int x, int y, int lengthX, int lengthY)
    {
        // 分割数
        if (_saveLengthX != lengthX || _saveLengthY != lengthY)
        {
            _saveLengthX = lengthX;
            _saveLengthY = lengthY;
            // Resetting only X is enough, since the offset block below runs when either coordinate
            // differs.
            _saveOffsetX = -1;                              // 開始地点も新しい分割数で計算し直す

            _scale.x = 1.0f / lengthX;
            _scale.y = 1.0f / lengthY;
            _material.SetTextureScale("_MainTex", _scale);
        }

        // 開始地点
        if (_saveOffsetX != x || _saveOffsetY != y)
        {
            _saveOffsetX = x;
            _saveOffsetY = y;
            // Example: lengthX 4 and x 2 give scale 0.25 and offset 0.5, the third column.
            _offset.x = _scale.x * x;
            _offset.y = _scale.y * y;
            // Rows count from the top: lengthY 4 and y 0 give 1 - 0 - 0.25 = 0.75, the top strip
            // in bottom-up UV space.
            _offset.y = 1.0f - _offset.y - _scale.y;
            _material.SetTextureOffset("_MainTex", _offset);
        }
    }
    
    // x向きの変更（整数分割変更）
    public virtual void setTextureOffsetX(int x)
    {
        offsetX = x;
        setTextureOffsetNums((int)offsetX, (int)offsetY, (int)lengthX, (int)lengthY);
    }

    // y向きの変更（整数分割変更）
    public virtual void setTextureOffsetY(int y)
    {
        offsetY = y;
        setTextureOffsetNums((int)offsetX, (int)offsetY, (int)lengthX, (int)lengthY);
    }

    // 画像の区切り（表示させる場所）の全体のxの長さを定義する
    public virtual void setTextureOffsetLengthX(int x)
    {
        lengthX = x;
        setTextureOffsetNums((int)offsetX, (int)offsetY, (int)lengthX, (int)lengthY);
    }

    public virtual void setTextureOffsetLengthY(int y)
    {
        lengthY = y;
        setTextureOffsetNums((int)offsetX, (int)offsetY, (int)lengthX, (int)lengthY);
    }

    // テクスチャを反転させる
    public virtual void setReverseImage(bool flag)
    {
        // Flipping uses the x scale saved in Awake, so any x scale set elsewhere is replaced.
        if (!flag) this.transform.localScale = new Vector3(_initScaleX, this.transform.localScale.y, this.transform.localScale.z);
        else       this.transform.localScale = new Vector3(-_initScaleX, this.transform.localScale.y, this.transform.localScale.z);
    }

    // テクスチャが反転しているかチェックする
    public virtual bool checkReverseImage()
    {
        // True whenever the x scale differs from the Awake value, not only after
        // setReverseImage(true).
        return this.transform.localScale.x != _initScaleX;
    }

    // アクティブ・非表示
    public virtual void SetActive(bool flag) { this.gameObject.SetActive(flag); }

    // Rendererの表示・非表示切り変え
    public virtual void setEnabled(bool flag) { _renderer.enabled = flag; }
}
