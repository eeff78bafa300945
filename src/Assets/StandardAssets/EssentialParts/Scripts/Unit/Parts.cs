/*
 * Places a part on an integer grid at local position (x * size, -y * size), so rows run downward;
 * with size 0.64, cell (2, 3) sits at (1.28, -1.92).
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class Parts : MonoBehaviour
{
    public float _size = 0.64f;                 // パーツのサイズ

    public int _x;                              // x座標
    public int _y;                              // y座標

    private int _saveX;                         // x座標のバックアップ
    private int _saveY;                         // y座標のバックアップ

    // misc
    public virtual void OnValidate () {}

    // オブジェクトサイズの指定
    public virtual void setSize(float size)
    {
        _size = size;
        BoxCollider2D boxCollider2d = (BoxCollider2D)GetComponent(typeof(BoxCollider2D));
        // Changes only the collider, so setXY must be called afterwards to reposition with the new
        // size.
        boxCollider2d.size = new Vector2(_size, _size);
    }

    // オブジェクト座標の設定
    public virtual void setXY(int x, int y)
    {
        _x = x;
        _y = y;

        _saveX = _x;
        _saveY = _y;

        transform.localPosition = new Vector3(_x * _size, -y * _size, transform.localPosition.z);
    }

    public virtual int getX() { return _x; }
    public virtual int getY() { return _y; }
}
