using UnityEngine;

[System.Serializable]
public class MeshCombine : MonoBehaviour
{
    public bool @lock = true;                   // メッシュ結合のロック
    public Material material;                   // 結合したメッシュのマテリアル
    public bool createAsset;                    // アセットを作るか

    public bool fileExportMode;                 // エクスポートモードのon・off

    /**
    *   メッシュコンバイン
    */
    public virtual void meshCombine() {}
}
