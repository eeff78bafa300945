/*
 * Holds inspector settings for a part: a placement lock, a visibility flag, an object reference
 * and an image file name.
 */
using UnityEngine;

[System.Serializable]
public class PartsSetting : MonoBehaviour
{
    public bool _lock = true;                   // 誤設置防止用ロック
    public  bool _visible = true;               // 障壁のように実体はあるけど目に見えない

    public GameObject _obj;                     // 使用オブジェクト

    public string _imageName = string.Empty;    // 画像のファイル名

    // OnValidate() 真っ先にインスペクター変更を検知して呼び出し
    public virtual void OnValidate () {}
}
