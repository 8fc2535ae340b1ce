/*
 * Turns a ball trajectory preview into a flat ribbon mesh. SetVisual resets a fixed pool of quads,
 * fills one quad per trajectory step and sets a flag; LateUpdate then copies every quad's corners
 * into the mesh. Each quad joins the previous step's edge to its own, so the ribbon is continuous,
 * and its width tapers along the path to zero at the last step.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class TrajectoryVisual : MonoBehaviour, ITrajectoryVisual
{
    #region Private Attributes
    [SerializeField]
    private int maxQuadsPerTrajectory = 50;
    [SerializeField]
    private float markWidth = 0.5f;
    /// <summary>
    /// Number of quads filled for the current trajectory, which is also the next slot to fill.
    /// </summary>
    private int numMarks;

    private partial class Quad
    {
        public float lifeTime;
        public Quad(float time)
        {
            lifeTime = time;
            pos = Vector3.zero;
            poslA = Vector3.zero;
            posrA = Vector3.zero;
            poslB = Vector3.zero;
            posrB = Vector3.zero;
        }

        public void Reset()
        {
            lifeTime = 0f;
            pos = Vector3.zero;
            poslA = Vector3.zero;
            posrA = Vector3.zero;
            poslB = Vector3.zero;
            posrB = Vector3.zero;
        }
    }

    private Quad[] _quads;
    private Color[] colors;
    private Vector2[] uvs;
    private int[] triangles;
    private int colorsLength;

    private int verticesLength;

    private bool updated;
    private Renderer _renderer;
    #endregion Private Attributes

    #region MonoBehavior
    // Use this for initialization
    void Awake()
    {
        _renderer = GetComponent<Renderer>();
        Init();
    }
    #endregion MonoBehavior

    #region Private Methods
    void Init()
    {
        if (GetComponent<MeshFilter>().mesh == null)
        {
            GetComponent<MeshFilter>().mesh = new Mesh();
        }
        InitArrays();
    }

    void InitArrays()
    {
        // Each quad owns 4 vertices and 6 triangle indices, e.g. quad 1 uses vertices 4 to 7 and
        // indices 6 to 11.
        vertices = new Vector3[maxQuadsPerTrajectory * 4];
        colors = new Color[maxQuadsPerTrajectory * 4];
        uvs = new Vector2[maxQuadsPerTrajectory * 4];
        triangles = new int[maxQuadsPerTrajectory * 6];
        _quads = new Quad[maxQuadsPerTrajectory];
        for (int i = 0; i < maxQuadsPerTrajectory; i++)
        {
            _quads[i] = new Quad(3f);
        }
        for (int i = 0; i < maxQuadsPerTrajectory; i++)
        {
            // v is 0 on the previous step's edge (the B corners, vertices 0 and 1) and 1 on this
            // step's edge (the A corners).
            uvs[i * 4] = new Vector2(0f, 0f);
            uvs[i * 4 + 1] = new Vector2(1f, 0f);
            uvs[i * 4 + 2] = new Vector2(0f, 1f);
            uvs[i * 4 + 3] = new Vector2(1f, 1f);

            // Two triangles per quad, e.g. quad 1 gets (4, 6, 5) and (6, 7, 5).
            triangles[i * 6] = i * 4;
            triangles[i * 6 + 1] = i * 4 + 2;
            triangles[i * 6 + 2] = i * 4 + 1;

            triangles[i * 6 + 3] = i * 4 + 2;
            triangles[i * 6 + 4] = i * 4 + 3;
            triangles[i * 6 + 5] = i * 4 + 1;
        }
    }
    #endregion Private Methods

    #region Public Methods
    public void Hide()
    {
        _renderer.enabled = false;
    }

    public void SetColor(Color color)
    {
        _renderer.material.SetColor("_TintColor", color);
    }

    public void SetVisual(BallTrajectoryPreview trajectory)
    {
        SetTrajectory(trajectory);
    }

    void SetTrajectory(BallTrajectoryPreview trajectory)
    {
        _renderer.enabled = true;

        // Slots not refilled collapse to zero, so a shorter trajectory leaves no old quads drawn.
        for (int i = 0; i < maxQuadsPerTrajectory; i++)
        {
            _quads[i].Reset();
        }

        List<TrajectoryStep> steps = trajectory.Steps;

        int stepsMax = steps.Count - 1;
        // Example: 21 steps give stepsMax 20 and 18, but the tail would be only 2, so it becomes
        // 16; 101 steps keep 90, a tail of 10.
        int drawMarksMax = Mathf.RoundToInt(stepsMax * 0.9f);

        var excess = stepsMax - drawMarksMax;
        if(excess < 5)
            drawMarksMax = Mathf.Max(1, stepsMax - 4);

        // These are half widths offset to both sides, so a markWidth of 0.5 gives a ribbon 0.25
        // wide at the start and 0.15 where the taper ends.
        float markWidthStart = markWidth * 0.25f;
        float markWidthEnd = 0.6f * markWidthStart;
        numMarks = 0;
        float currentMarkWidth = 0f;

        // With two steps or fewer nothing is added, and this call does not flag the mesh for a
        // rebuild.
        if (steps.Count > 2)
        {
            // The first quad has matching A and B edges, so it has no area and only provides the
            // edge that the next quad joins.
            AddFirstQuad(steps[0].Position, steps[1].Position - steps[0].Position, Vector3.up, markWidthStart);

            for (int i = 1; i < drawMarksMax; i++)
            {
                currentMarkWidth = Mathf.Lerp(markWidthStart, markWidthEnd, (float)i / (float)drawMarksMax);
                AddQuad(steps[i].Position, steps[i].Position -
                    steps[i - 1].Position, Vector3.up, currentMarkWidth);
            }

            // Calculate sample Total length for next loops.
            var sampleTotalLengh = 0f;
            for (int i = drawMarksMax; i <= stepsMax; i++)
            {
                sampleTotalLengh += (steps[i].Position - steps[i - 1].Position).magnitude;
            }

            // Width then falls in proportion to the path length left, e.g. over five equal summed
            // segments the first tail quad keeps 4/5 of the width.
            var widthByDistance = currentMarkWidth / sampleTotalLengh;
            var accumulatedLenght = 0f;

            for (int i = drawMarksMax; i < stepsMax; i++)
            {
                accumulatedLenght += (steps[i].Position - steps[i - 1].Position).magnitude;
                currentMarkWidth = widthByDistance * (sampleTotalLengh - accumulatedLenght);
                AddQuad(steps[i].Position, steps[i].Position -
                    steps[i - 1].Position, Vector3.up, currentMarkWidth);
            }
            // The last quad has zero width, ending the ribbon in a point.
            AddQuad(steps[stepsMax].Position, steps[stepsMax].Position -
                steps[stepsMax - 1].Position, Vector3.up, 0f);
        }
    }

    protected void AddFirstQuad(Vector3 pos, Vector3 deltaPos, Vector3 normal, float width)
    {
        numMarks = 0;
        // Crossing the step direction with up gives the horizontal side direction the edge is
        // offset along.
        Vector3 side = Vector3.Cross(deltaPos, normal).normalized;

        Quad quad = _quads[0];

        quad.pos = pos;
        quad.lifeTime = 3;
        quad.poslA = quad.pos + side * width;
        quad.posrA = quad.pos - side * width;
        quad.poslB = quad.poslA;
        quad.posrB = quad.posrA;

        _quads[0] = quad;

        numMarks++;
        updated = true;
    }

    protected void AddQuad(Vector3 pos, Vector3 deltaPos, Vector3 normal, float width)
    {
        if (numMarks >= maxQuadsPerTrajectory)
            return;

        Vector3 side = Vector3.Cross(deltaPos, normal).normalized;

        Quad quad = _quads[numMarks % maxQuadsPerTrajectory];

        quad.pos = pos;
        quad.lifeTime = 3;
        quad.poslA = quad.pos + side * width;
        quad.posrA = quad.pos - side * width;
        // Reusing the previous quad's A corners as this quad's B corners makes neighbouring quads
        // share an edge; in SetTrajectory AddFirstQuad runs first, so numMarks - 1 is at least 0.
        quad.poslB = _quads[Mathf.Abs((numMarks - 1) % maxQuadsPerTrajectory)].poslA;
        quad.posrB = _quads[Mathf.Abs((numMarks - 1) % maxQuadsPerTrajectory)].posrA;

        _quads[numMarks % maxQuadsPerTrajectory] = quad;

        numMarks++;
        updated = true;
    }

    void LateUpdate()
    {
        if (updated == true)
        {
            updated = false;

            Mesh mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
            mesh.Clear();

            float time = Time.deltaTime;

            for (int i = 0; i < maxQuadsPerTrajectory; i++)
            {
                // lifeTime counts down only on frames that rebuild the mesh, and never below 0.
                _quads[i].lifeTime -= time;
                _quads[i].lifeTime = Mathf.Max(_quads[i].lifeTime, 0f);

                vertices[i * 4] = _quads[i].poslB;
                vertices[i * 4 + 1] = _quads[i].posrB;
                vertices[i * 4 + 2] = _quads[i].poslA;
                vertices[i * 4 + 3] = _quads[i].posrA;
            }

            // Vertices are assigned before triangles so that every index already points at an
            // existing vertex.
            mesh.vertices = vertices;
            mesh.uv = uvs;
            mesh.triangles = triangles;
        }
    }
    #endregion Public Methods
}
