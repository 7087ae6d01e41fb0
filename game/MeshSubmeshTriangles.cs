using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class contains mesh, list of submeshes that are decals expeditors, and list of triangles from the mesh
/// that are included in decal expeditors' submeshes
/// </summary>
public class MeshSubmeshTriangles {
    private Mesh mesh;
    /// <summary>
    /// Both lists start empty; getters return the live lists, not copies, so callers that add to
    /// them change this object.
    /// </summary>
    private List<int> submeshIndexes = new List<int>();
    private List<int[]> triangles = new List<int[]>();

    public Mesh Mesh {
        get {
            return mesh;
        }

        set {
            mesh = value;
        }
    }

    public List<int> SubmeshIndexes {
        get {
            return submeshIndexes;
        }

        set {
            submeshIndexes = value;
        }
    }

    /// <summary>
    /// Each entry is an index array taken from the mesh.
    /// </summary>
    public List<int[]> Triangles {
        get {
            return triangles;
        }

        set {
            triangles = value;
        }
    }
}
