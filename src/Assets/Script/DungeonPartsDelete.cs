/*
 * Merges the meshes of children tagged DungeonPart into one mesh on this object's MeshFilter and
 * destroys the source objects; it does nothing while lock is set, which it is by default.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DungeonPartsDelete : MonoBehaviour
{
	public bool @lock;


	public DungeonPartsDelete()
	{
		this.@lock = true;
	}
	
	public virtual void meshCombine ()
	{
		if (@lock) return;
		List<CombineInstance> combine = new List<CombineInstance>();
		foreach (Transform part in transform) {
			if (part.tag != "DungeonPart") continue;
			foreach (MeshFilter meshFilter in part.GetComponentsInChildren<MeshFilter>()) {
				CombineInstance instance = new CombineInstance();
				instance.mesh = meshFilter.sharedMesh;
				instance.transform = meshFilter.transform.localToWorldMatrix;
				combine.Add(instance);
				// Destroy is deferred to the end of the frame, so each captured sharedMesh is
				// still readable when CombineMeshes runs below.
				Destroy(meshFilter.gameObject);
			}
		}
		Mesh mesh = new Mesh();
		mesh.CombineMeshes(combine.ToArray());
		((MeshFilter)GetComponent(typeof(MeshFilter))).mesh = mesh;
	}
}
