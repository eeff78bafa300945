/*
 * Makes a part collapse once. The first hit from an object tagged "HitObj" disables its collider
 * and darkens it from 1 to 0.6 over 0.1 s. After that the Rigidbody2D stops being kinematic so the
 * part falls, and scale and alpha shrink from 1 to 0 over 2 s before the object is destroyed.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class PartsDeburi : MonoBehaviour
{
    SpriteRenderer _spriteRenderer;
    private bool _fallFlag;                     // 落下フラグ
    private int _count;                         // 連鎖数

    // Use this for initialization
    public virtual void Start() {
        _spriteRenderer = ((SpriteRenderer)gameObject.GetComponent(typeof(SpriteRenderer)));
    }

    // 衝突したら消滅開始
    public virtual void OnCollisionEnter2D(Collision2D col)
    {
        if (_fallFlag == false)
        {
            if (col.gameObject.tag == "HitObj")
            {
                ((BoxCollider2D)gameObject.GetComponent(typeof(BoxCollider2D))).enabled = false;
                startEffect(10);
            }
        }
    }

    // オブジェクト消滅開始
    public virtual void startEffect(int num)
    {
        if (_fallFlag == false && num > 0){
            // _fallFlag blocks a second start from another hit or call.
            _fallFlag = true;
            _count = num;

            iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0.6f, "time", 0.1f, "onupdate", "setColor"));
        }
    }

    // 色を暗くし、終わったら落下開始
    public virtual void setColor(float alpha)
    {
        _spriteRenderer.color = new Color(alpha, alpha, alpha, _spriteRenderer.color.a);

        // 暗くし終わったら落下開始
        if (alpha == 0.6f){
            ((Rigidbody2D)gameObject.GetComponent(typeof(Rigidbody2D))).isKinematic = false;

            Parts parts = ((Parts)GetComponent(typeof(Parts)));
            int strx = parts.getX();    // 求めたい要素
            int stry = -parts.getY();   // 求めたい要素

            iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 2f, "onupdate", "setAlpha"));
        }
    }

    // オブジェクトを小さく透明にする
    public virtual void setAlpha(float alpha)
    {
        // Scale and alpha share the same value, so the part shrinks while it fades.
        gameObject.transform.localScale = new Vector3(alpha, alpha, gameObject.transform.localScale.z);
        _spriteRenderer.color = new Color(_spriteRenderer.color.r, _spriteRenderer.color.g, _spriteRenderer.color.b, alpha);
        
        // アルファ値が0になったら終了
        if (alpha <= 0){
            ((BoxCollider2D)gameObject.GetComponent(typeof(BoxCollider2D))).enabled = false;
            ((Rigidbody2D)gameObject.GetComponent(typeof(Rigidbody2D))).isKinematic = true;
            // Collider and physics are turned off first, then the object is removed.
            Object.Destroy(gameObject);
        }
    }
}
