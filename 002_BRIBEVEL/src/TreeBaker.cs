/*
 * Bakes per-vertex data into the meshes of the listed MeshFilters. Each vertex gets its position
 * relative to offset and pushed away from the sun, a soft height factor, the radius and smooth
 * settings, and a randomly varied colour. All randomness comes from seed, so repeated bakes with
 * the same settings give the same colours.
 */
using UnityEngine;
using System.Collections.Generic;

using Random = UnityEngine.Random;
using Color = UnityEngine.Color;

public partial class TreeBaker : MonoBehaviour {

    [Header("Target Mesh")]
    [SerializeField]
    public MeshFilter[] filter;

    [SerializeField, Range(0, 20.0f)]
    private float radius = 1.0f;
    [SerializeField, Range(0, 20.0f)]
    private float smooth = 0.1f;
    [SerializeField, Range(0, 40.0f)]
    private float distance = 0f;

    private float height = 1.0f;


    [Header("Color settings")]
    [SerializeField]
    private Color baseTint = Color.white;
    [SerializeField, Range(0, 1.0f)]
    private float baseHueVariance;
    [SerializeField, Range(0, 1.0f)]
    private float baseSaturationVariance;
    [SerializeField, Range(0, 1.0f)]
    private float vertexHueVariance = 0f;
    [SerializeField, Range(0, 1.0f)]
    private float vertexSaturationVariance = 0f;
    [SerializeField]
    private int seed;



    [Header("Bake")]
    [SerializeField]
    private bool realTimeBake;


    public void BakePositionIntoVertex() {
        // Nothing is baked when RenderSettings has no sun light or the filter array is null.
        Light light = RenderSettings.sun;

        float colH, colS, colV;
        Color.RGBToHSV(baseTint, out colH, out colS, out colV);

        // The base hue and saturation shift is drawn once from seed. Each vertex then reseeds with
        // seed plus its running index, counted across all filters.
        Random.InitState(seed);
        int newSeed = seed;
        colH += Random.Range(-baseHueVariance, baseHueVariance);
        colS += Random.Range(-baseSaturationVariance, baseSaturationVariance);

        if (light != null && filter != null)
        { 
			for (int f = 0; f < filter.Length; f++)
			{
				if (filter[f] != null)
				{

					// Reading MeshFilter.mesh gives this filter its own mesh instance, so the
					// shared mesh asset is not altered.
					Mesh m = filter[f].mesh;
					if (m != null)
					{
						Vector3[] vertices = m.vertices;
						List<Vector4> positionHeight = new List<Vector4>();
						List<Vector2> radiusSmooth = new List<Vector2>();
						List<Color> colors = new List<Color>();

						for (int v = 0; v < vertices.Length; v++)
						{
							newSeed++;
							Random.InitState(newSeed);

							Vector3 lightDir = transform.InverseTransformVector(light.transform.forward).normalized;
							Vector3 vertex = new Vector3(vertices[v].x, vertices[v].y * height, vertices[v].z) - lightDir * distance - offset;

							// Rises from 0 inside radius to 1 at radius plus smooth. For example,
							// with radius 1 and smooth 0.1, a vertex at distance 1.05 gives 0.5
							// before SmoothStep.
							float calculatedHeight = Mathf.Clamp01((vertex.magnitude - radius) / smooth);
							float heightFactor = Mathf.SmoothStep(0, 1, calculatedHeight);


							//bake positions and shadow factor into uv
							positionHeight.Add(new Vector4(vertex.x, vertex.y, vertex.z, heightFactor));

							//pass scale factors
							radiusSmooth.Add(new Vector2(radius, smooth));
							//pass colors
							colors.Add(Color.HSVToRGB(
								colH + Random.Range(-vertexHueVariance, vertexHueVariance),
								colS + Random.Range(-vertexSaturationVariance, vertexSaturationVariance),
								colV)
								);

						}

						m.SetUVs(2, positionHeight);
						m.SetUVs(3, radiusSmooth);
						m.SetColors(colors);
					}
				}
			}
        
        }
    }


    public void BakeAll() {
        // Bakes every active TreeBaker in the loaded scenes, not just this one.
        var trees = FindObjectsOfType<TreeBaker>();
        if (trees != null)
        {
            for(var i = 0; i < trees.Length; i++)
            {
                trees[i].BakePositionIntoVertex();
            }
        }
    }

    public void OnDrawGizmos() {
        Gizmos.DrawWireSphere(transform.position + offset, 0.1f);
    }
}
