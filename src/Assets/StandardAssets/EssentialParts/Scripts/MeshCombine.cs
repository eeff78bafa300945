/*
 * When unlocked, meshCombine merges the meshes of every MeshFilter under each direct child into
 * one new mesh. It hides those children and gives the result and the chosen material to this
 * object's own MeshFilter and MeshRenderer.
 */
using UnityEngine;
using System.Collections.Generic;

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
    public virtual void meshCombine()
    {
        // The lock starts true, so nothing is combined until it is cleared.
        if (@lock) return;
        List<CombineInstance> combine = new List<CombineInstance>();
        foreach (Transform child in transform)
        {
            foreach (MeshFilter meshFilter in child.GetComponentsInChildren<MeshFilter>())
            {
                CombineInstance instance = new CombineInstance();
                instance.mesh = meshFilter.sharedMesh;
                // Vertices are baked in world space and then drawn relative to this object's own
                // transform.
                instance.transform = meshFilter.transform.localToWorldMatrix;
                combine.Add(instance);
            }
            // Hiding the sources keeps the parts from being drawn twice.
            child.gameObject.SetActive(false);
        }
        Mesh mesh = new Mesh();
        mesh.CombineMeshes(combine.ToArray());
        ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh = mesh;
        ((MeshRenderer)GetComponent(typeof(MeshRenderer))).material = material;
    }
}
