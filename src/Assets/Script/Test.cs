/*
 * Builds a 100 by 100 opaque red texture and shows it as a sprite on this object's SpriteRenderer.
 */
using UnityEngine;

[System.Serializable]
public class Test : MonoBehaviour
{
	//------------------
	//インスペクターから変更していい値
	//------------------
	public Texture2D sourceTex;
	



	//----------
	//初期化
	//----------
	//START
	//
	//赤一色のテクスチャからスプライトを作成して表示
	public virtual void Start()
	{
		var tex = new Texture2D(100, 100, TextureFormat.ARGB32, false);
		// 10000 is 100 times 100, one colour per pixel; Apply uploads them before Sprite.Create,
		// with the pivot at the centre.
		var colors = new Color32[10000];
		for(var i = 0; i < 10000; i++)
		{
			colors[i] = new Color32(255, 0, 0, 255);
		}
		tex.SetPixels32(colors);
		tex.Apply();
		((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = Sprite.Create(tex, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
	}

}
