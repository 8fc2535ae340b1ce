/*
 * Builds a net-shaped mesh from court points and gives the same mesh to both the visible filter
 * and the collider.
 */
using UnityEngine;

public class NetMesh : MonoBehaviour
{
    [SerializeField] private MeshFilter _meshFilter = null;
    [SerializeField] private MeshCollider _meshCollider = null;

    public void SetNetMesh(Mesh mesh)
    {
        _meshFilter.mesh = mesh;
        _meshCollider.sharedMesh = mesh;
    }

    public Mesh GenerateNetMesh(TennisCourtProperties field)
    {
        Mesh mesh = new Mesh();
        // Vertex order: 0 deuce at ground level, 1 deuce top, 2 centre, 3 ad top, 4 ad at ground
        // level.
        mesh.vertices = new[]
        {
            new Vector3(field.GetNetDeucePoint().x, 0f, field.GetNetDeucePoint().z),
            field.GetNetDeucePoint(),
            field.GetNetCenterPoint(),
            field.GetNetAdPoint(),
            new Vector3(field.GetNetAdPoint().x, 0f, field.GetNetAdPoint().z)
        };

        // The last three triangles repeat the first three with opposite winding, so the net has
        // faces on both sides.
        mesh.triangles = new[]
        {
            2, 1, 0,
            4, 3, 2,
            2, 0, 4,
            0, 1, 2,
            2, 3, 4,
            4, 0, 2
        };
        mesh.RecalculateNormals();
        return mesh;
    }
}
