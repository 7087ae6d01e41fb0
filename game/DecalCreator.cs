using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds decal meshes and hands them to the DecalHolder of the object they lie on.
/// </summary>
public static class DecalCreator {

	/// <summary>
	/// A square of the type's size centred on point and facing against direction, in world space,
	/// its corners brought onto the nearest surface of the colliders along direction.
	/// </summary>
	public static Mesh CreateDecalMesh(DecalType decalType, Vector3 point, Vector3 direction, Collider[] colliders) {
		Quaternion facing = Quaternion.LookRotation(direction);
		float half = decalType.i_size / 2f;
		Vector3[] vertices = new Vector3[] {
			point + facing * new Vector3(-half, -half, 0f),
			point + facing * new Vector3(half, -half, 0f),
			point + facing * new Vector3(half, half, 0f),
			point + facing * new Vector3(-half, half, 0f)
		};

		for (int i = 0; i < vertices.Length; i++) {
			Ray ray = new Ray(vertices[i] - direction * decalType.i_size, direction);
			float nearest = Mathf.Infinity;
			foreach (Collider collider in colliders) {
				RaycastHit hit;
				if (collider.Raycast(ray, out hit, 2f * decalType.i_size) && hit.distance < nearest) {
					nearest = hit.distance;
					vertices[i] = hit.point;
				}
			}
		}

		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.triangles = new int[] { 0, 2, 1, 0, 3, 2 };
		mesh.uv = new Vector2[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(1f, 1f), new Vector2(0f, 1f) };
		return mesh;
	}

	/// <summary>
	/// Adds the decal to the expeditor that target's DecalHolder keeps for the decal type, making
	/// the holder and the expeditor when they are missing.
	/// </summary>
	public static void CreateDynamicDecal(Mesh decal, GameObject target, DecalType decalType, Material material) {
		DecalHolder holder = target.GetComponent<DecalHolder>();
		if (holder == null) {
			holder = target.AddComponent<DecalHolder>();
		}

		GameObject expeditor = holder.GetExpeditor(decalType);
		if (expeditor == null) {
			expeditor = new GameObject(decalType.name + " decals");
			expeditor.transform.parent = target.transform;
			expeditor.AddComponent<MeshFilter>().mesh = new Mesh();
			expeditor.AddComponent<MeshRenderer>().material = material;
			holder.DecalType2DecalObject[decalType] = expeditor;
		}

		// The decal's world-space vertices are appended in the expeditor's own space.
		Mesh mesh = expeditor.GetComponent<MeshFilter>().mesh;
		int first = mesh.vertices.Length;
		List<Vector3> vertices = new List<Vector3>(mesh.vertices);
		foreach (Vector3 v in decal.vertices) {
			vertices.Add(expeditor.transform.InverseTransformPoint(v));
		}
		List<int> triangles = new List<int>(mesh.triangles);
		foreach (int index in decal.triangles) {
			triangles.Add(first + index);
		}
		List<Vector2> uv = new List<Vector2>(mesh.uv);
		uv.AddRange(decal.uv);

		mesh.vertices = vertices.ToArray();
		mesh.triangles = triangles.ToArray();
		mesh.uv = uv.ToArray();
	}
}
