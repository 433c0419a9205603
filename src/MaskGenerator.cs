/*
 * Builds a 12 by 12 grid mesh that covers the screen, leaving out quads listed in Ignore or
 * covered by IgnoreRects so those cells show through. GenerateMesh computes a vertex and a UV for
 * each grid point, and AddTriangles emits two triangles for each quad that is not ignored. SetMesh
 * then assigns the mesh and adds, updates or removes a MeshCollider according to
 * _generateCollider. The coordinate overload replaces Ignore with a single cell before
 * regenerating.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaskGenerator : MonoBehaviour
{
    protected MeshFilter _meshFilter;
    protected MeshRenderer _meshRenderer;

    [SerializeField]
    private Vector2 nativeResolution = new Vector2(640, 960);

    [SerializeField]
    private Rect[] IgnoreRects;

    [SerializeField]
    protected bool _generateCollider;

    private const int X_LENGTH = 12;
    private const int Y_LENGTH = 12;

    public List<Game.ItemCoords> Ignore;

    protected virtual void Awake()
    {
        _meshFilter = GetComponent<MeshFilter>();
        _meshRenderer = GetComponent<MeshRenderer>();
    }

    [ContextMenu("Generate mesh")]
    public virtual void GenerateMesh()
    {
        // The components are fetched again here so the context-menu call works even when Awake may
        // not have run, such as outside play mode.
        _meshFilter = GetComponent<MeshFilter>();
        _meshRenderer = GetComponent<MeshRenderer>();
        if (Ignore == null)
        {
            Ignore = new List<Game.ItemCoords>();
        }

        // With the default 640x960 resolution this gives (-640, 960): half the resolution doubled,
        // with x negated.
        Vector3 upperLeft = new Vector3(-nativeResolution.x, nativeResolution.y) * 0.5f * 2;
        // Inner grid points start from this point and step 70 units per index.
        var fieldStart = new Vector3
        {
            x = -385,
            y = 385
        };

        var mesh = new Mesh();
        var vertices = new List<Vector3>();
        var uvs = new List<Vector2>();
        var triangles = new List<int>();

        bool upperUv= false;
        bool rightUv = false;

        // Points are added with j changing fastest, so point (i, j) has index i * 12 + j, which
        // AddTriangles relies on.
        for (int i = 0; i < X_LENGTH; i++)
        {
            for (int j = 0; j < Y_LENGTH; j++)
            {
                // upperUv and rightUv carry over between calls, so each UV depends on call order
                // rather than on i and j.
                uvs.Add(CalculateUv(i, j, ref upperUv, ref rightUv));
                vertices.Add(CalculateVertex(i, j, fieldStart, upperLeft));
            }
        }

        AddTriangles(triangles);

        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles.ToArray();
        mesh.uv = uvs.ToArray();

        SetMesh(mesh);
    }

    /// <summary>
    /// Replaces the whole Ignore list, so only this one cell is left open.
    /// </summary>
    public void GenerateMesh(Game.ItemCoords coords)
    {
        Ignore = new List<Game.ItemCoords> {coords};
        GenerateMesh();
    }

    /// <summary>
    /// With _generateCollider set, the same mesh becomes the collider's shared mesh, and a
    /// MeshCollider is added if none exists; otherwise any existing collider is destroyed
    /// immediately.
    /// </summary>
    protected void SetMesh(Mesh mesh)
    {
        _meshFilter.mesh = mesh;
        if (_generateCollider)
        {
            MeshCollider meshCollider = GetComponent<MeshCollider>();
            if (meshCollider == null)
            {
                meshCollider = gameObject.AddComponent<MeshCollider>();
            }

            meshCollider.sharedMesh = mesh;
        }
        else
        {
            MeshCollider meshCollider = GetComponent<MeshCollider>();
            if (meshCollider != null)
            {
                DestroyImmediate(meshCollider);
            }
        }
    }

    /// <summary>
    /// Inner points sit at fieldStart plus (70i, -70j), so (1, 1) is (-315, 315). Border points are
    /// pushed out to the corner values: (0, 0) becomes (-640, 960), (5, 0) becomes (-35, 960) and
    /// (11, 11) becomes (640, -960).
    /// </summary>
    private Vector3 CalculateVertex(int i, int j, Vector3 fieldStart, Vector3 upperRight)
    {
        Vector3 current = Vector3.zero;

        var delta = new Vector3(fieldStart.x + 70 * i, fieldStart.y - 70 * j);
        current = delta;

        if (j == 0)
        {
            if (i == 0)
            {
                current = new Vector3(upperRight.x, upperRight.y, upperRight.z);
            }
            else if (i == 11)
            {
                current = new Vector3(-upperRight.x, upperRight.y, upperRight.z);
            }
            else
            {
                current = new Vector3(delta.x, upperRight.y, upperRight.z);
            }
        }
        else if (i == 0)
        {
            if (j == Y_LENGTH - 1)
            {
                current = new Vector3(upperRight.x, -upperRight.y, upperRight.z);
            }
            else if (j != 0)
            {
                current = new Vector3(upperRight.x, delta.y);
            }
        }
        else if (j == Y_LENGTH - 1)
        {
            if (i != X_LENGTH - 1)
            {
                current = new Vector3(delta.x, -upperRight.y);
            }
            else
            {
                current = new Vector3(-upperRight.x, -upperRight.y);
            }
        }
        else if (i == X_LENGTH - 1)
        {
            current = new Vector3(-upperRight.x, delta.y);
        }

        return current;
    }

    /// <summary>
    /// y alternates between 0.578 and 0.61 on every call, and x flips between 0.198 and 0.243 on
    /// each call made while upperUv is true. From the starting flags this repeats (0.198, 0.578),
    /// (0.243, 0.61), (0.243, 0.578), (0.198, 0.61).
    /// </summary>
    private Vector2 CalculateUv(int i, int j, ref bool upperUv, ref bool rightUv)
    {
        float x = 0;
        float y = 0;
        if (upperUv)
        {
            y = 0.61f;
            rightUv = !rightUv;
        }
        else
        {
            y = 0.578f;
        }

        if (rightUv)
        {
            x = 0.243f;
        }
        else
        {
            x = 0.198f;
        }

        upperUv = !upperUv;

        return new Vector2(x, y);
    }

    /// <summary>
    /// Emits two triangles for each quad whose top-left point is (i, j), indexed as i * 12 + j;
    /// quad (0, 0) adds 1, 0, 12 and then 12, 13, 1. Both ignore tests compare against (i - 1, j -
    /// 1).
    /// </summary>
    private void AddTriangles(List<int> triangles)
    {
        var length = X_LENGTH - 1;
        var height = Y_LENGTH - 1;
        for (int i = 0; i < length; i++)
        {
            for (int j = 0; j < height; j++)
            {
                bool ignore = false;
                foreach (Game.ItemCoords ignoreItem in Ignore)
                {
                    if (ignoreItem.I == i - 1 && ignoreItem.J == j - 1)
                    {
                        ignore = true;
                        break;
                    }
                }

                // Unlike the Ignore loop this one does not break on a hit, but the result is the
                // same.
                foreach (Rect ignoreItem in IgnoreRects)
                {
                    if (ignoreItem.Contains(new Vector2(i - 1, j - 1)))
                    {
                        ignore = true;
                    }
                }

                if (!ignore)
                {
                    triangles.Add(i * 12 + 1 + j);
                    triangles.Add(i * 12 + j);
                    triangles.Add(i * 12 + 12 + j);

                    triangles.Add(i * 12 + 12 + j);
                    triangles.Add(i * 12 + 12 + 1 + j);
                    triangles.Add(i * 12 + 1 + j);
                }
            }
        }
    }
}
