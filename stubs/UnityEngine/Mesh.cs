// Stand-in for the Unity engine (UnityEngine): plain, no renderer. Meshes as data: Mesh (vertices,
// triangles, vertexCount, CombineMeshes), MeshFilter (mesh / sharedMesh: the same mesh here, no copy is
// made), CombineInstance (a mesh and the matrix placing it) and Matrix4x4 (only as Transform's
// localToWorldMatrix gives it: position, rotation, scale; MultiplyPoint3x4 places a point with it).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public int vertexCount { get { return vertices.Length; } }

		// One mesh of all the instances, each placed with its matrix; an instance without a mesh is skipped
		// with an error, as Unity logs it.
		public void CombineMeshes(CombineInstance[] combine)
		{
			var v = new List<Vector3>();
			var t = new List<int>();
			for (int i = 0; i < combine.Length; i++)
			{
				Mesh mesh = combine[i].mesh;
				if (IsNull(mesh)) { Console.Error.WriteLine("Combine mesh instance " + i + " is null!"); continue; }
				foreach (int index in mesh.triangles) t.Add(v.Count + index);
				foreach (Vector3 p in mesh.vertices) v.Add(combine[i].transform.MultiplyPoint3x4(p));
			}
			vertices = v.ToArray();
			triangles = t.ToArray();
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public struct Matrix4x4
	{
		readonly Vector3 _position, _scale;
		readonly Quaternion _rotation;

		internal Matrix4x4(Vector3 position, Quaternion rotation, Vector3 scale)
		{
			_position = position;
			_rotation = rotation;
			_scale = scale;
		}

		// position + rotation * (scale * point)
		public Vector3 MultiplyPoint3x4(Vector3 point)
		{
			Quaternion q = _rotation;
			Vector3 v = new Vector3(point.x * _scale.x, point.y * _scale.y, point.z * _scale.z);
			float tx = 2f * (q.y * v.z - q.z * v.y), ty = 2f * (q.z * v.x - q.x * v.z), tz = 2f * (q.x * v.y - q.y * v.x);
			return _position + new Vector3(v.x + q.w * tx + q.y * tz - q.z * ty, v.y + q.w * ty + q.z * tx - q.x * tz, v.z + q.w * tz + q.x * ty - q.y * tx);
		}
	}
}
