/*
 * Builds a flat ring mesh in the XZ plane from two concentric circles, split by angle into equal
 * segments. Vertices alternate inner and outer at each angle. Each segment is two triangles
 * joining one inner/outer pair to the next, and the last segment wraps back to the first pair.
 */
using UnityEngine;

public class Toroid2DMeshFactory
{
	private readonly int _segments;
	private readonly float _innerRadius;
	private readonly float _outerRadius;

	private readonly int _verticesNumber;

	public Toroid2DMeshFactory(int segments = 30, float innerRadius = 0.9f, float outerRadius = 1f)
	{
		_segments = segments;
		_innerRadius = innerRadius;
		_outerRadius = outerRadius;
		// Uses two vertices per segment, so 30 segments give 60 vertices and 180 triangle indices.
		_verticesNumber = _segments * 2;
	}

	public Mesh GetToroid2DMesh()
	{
		Vector3[] vertices = new Vector3[_verticesNumber];
		Vector4[] tangents = new Vector4[_verticesNumber];
		Vector2[] uvs = new Vector2[_verticesNumber];
		int[] triangles = new int[3 * _verticesNumber];

		FillMeshData(vertices, tangents, uvs, triangles);

		return CreateMesh(vertices, tangents, uvs, triangles);
	}

	private Mesh CreateMesh(Vector3[] vertices, Vector4[] tangents, Vector2[] uvs, int[] triangles)
	{
		// Vertices are assigned before triangles in the initializer because Unity checks triangle
		// indices against the current vertex count.
		return new Mesh()
		{
			vertices = vertices,
			tangents = tangents,
			uv = uvs,
			triangles = triangles
		};
	}

	private void FillMeshData(Vector3[] vertices, Vector4[] tangents, Vector2[] uvs, int[] triangles)
	{
		float increment = (2 * Mathf.PI) / _segments;

		Vector3[] outerPoints = new Vector3[_segments];
		Vector3[] innerPoints = new Vector3[_segments];
		Vector3[] directions = new Vector3[_segments];

		for (int i = 0; i < _segments; i++)
		{
			float angle = i * increment;
			Vector3 direction = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));

			outerPoints[i] = _outerRadius * direction;
			innerPoints[i] = _innerRadius * direction;
			directions[i] = direction;

		}

		for (int i = 0; i < _segments; i++)
		{
			vertices[2 * i] = innerPoints[i];
			vertices[2 * i + 1] = outerPoints[i];

			// Tangents are the radial direction, with w of 0 from the Vector3 conversion.
			tangents[2 * i] = directions[i];
			tangents[2 * i + 1] = directions[i];

			// U runs from 0 on the inner edge to 1 on the outer edge, and V stays at 0.5.
			uvs[2 * i] = new Vector2(0, 0.5f);
			uvs[2 * i + 1] = new Vector2(1, 0.5f);
		}

		for (int i = 0; i < _segments; i++)
		{
			// The modulo wraps the last segment: with 60 vertices, i = 29 gives 58, 59, 0 and 1.
			int a0 = (2 * i + 0) % _verticesNumber;
			int a1 = (2 * i + 1) % _verticesNumber;
			int a2 = (2 * i + 2) % _verticesNumber;
			int a3 = (2 * i + 3) % _verticesNumber;

			triangles[6 * i + 0] = a0;
			triangles[6 * i + 1] = a3;
			triangles[6 * i + 2] = a1;

			triangles[6 * i + 3] = a0;
			triangles[6 * i + 4] = a2;
			triangles[6 * i + 5] = a3;
		}
	}
}
