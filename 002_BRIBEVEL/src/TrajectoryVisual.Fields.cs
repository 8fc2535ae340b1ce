using UnityEngine;

public partial class TrajectoryVisual
{
    private partial class Quad
    {
        public Vector3 pos;
        public Vector3 poslA;
        public Vector3 posrA;
        public Vector3 poslB;
        public Vector3 posrB;
    }

    private Vector3[] vertices;
}
