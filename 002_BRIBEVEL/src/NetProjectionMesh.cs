/*
 * Builds a strip mesh that hangs from a projected line. The input points form the top row, with V
 * = 1. Each point's copy, dropped to y 0 and pulled back in z, forms the bottom row, with V = 0.
 * The one Mesh made in Awake is cleared and refilled on each call.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetProjectionMesh : MonoBehaviour
{
    [SerializeField] private MeshFilter _meshFilter;
    private Mesh _mesh;

    private void Awake()
    {
        _mesh = new Mesh();
    }

    public void UpdateMesh(List<Vector3> lineProjectionPoints)
    {
        // N points give 2N vertices and 6(N−1) indices; an empty list gives 0, and Max keeps the
        // index capacity from going negative.
        var vertexCount = lineProjectionPoints.Count * 2;

        int indexCount = Mathf.Max((vertexCount - 2) * 3, 0);

        var vertices = new List<Vector3>(vertexCount);
        var uvs = new List<Vector2>(vertexCount);
        var triangleIndices = new List<int>(indexCount);

        vertices.AddRange(lineProjectionPoints);

        float distance = 0f;
        if (lineProjectionPoints.Count > 0)
        {
            // U is each point's x offset from the first point divided by this total x span, which
            // runs from 0 at the first point to 1 at the last.
            distance = Mathf.Abs(lineProjectionPoints[lineProjectionPoints.Count - 1].x - lineProjectionPoints[0].x);
        }

        for (int point = 0; point < lineProjectionPoints.Count; point++)
        {
            var offset = Mathf.Abs(lineProjectionPoints[point].x - lineProjectionPoints[0].x);
            uvs.Add(new Vector2(offset / distance, 1f));
        }
        
        for (int point = 0; point < lineProjectionPoints.Count; point++)
        {
            var projectionPoint = lineProjectionPoints[point];
            // The bottom row lies 10 units back in z from each point, but never below
            // -transform.position.z.
            vertices.Add(new Vector3(projectionPoint.x, 0f, Mathf.Max(-transform.position.z, projectionPoint.z - 10f)));

            var offset = Mathf.Abs(lineProjectionPoints[point].x - lineProjectionPoints[0].x);
            uvs.Add(new Vector2(offset / distance, 0f));

            if (point < lineProjectionPoints.Count - 1)
            {
                // Each pair of neighbouring points makes a quad from two triangles. For N = 3 (top
                // row 0–2, bottom row 3–5) they are (0,3,4), (0,4,1), (1,4,5) and (1,5,2).
                triangleIndices.Add(point);
                triangleIndices.Add(point + lineProjectionPoints.Count);
                triangleIndices.Add(point + lineProjectionPoints.Count + 1);

                triangleIndices.Add(point);
                triangleIndices.Add(point + lineProjectionPoints.Count + 1);
                triangleIndices.Add(point + 1);
            }
        }
        // Clearing first keeps the new triangle list from being checked against the previous
        // vertex count.
        _mesh.Clear();
        _mesh.vertices = vertices.ToArray();
        _mesh.uv = uvs.ToArray();
        _mesh.triangles = triangleIndices.ToArray();
        _mesh.RecalculateNormals();
        _meshFilter.mesh = _mesh;
    }
}
