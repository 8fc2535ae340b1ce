/*
 * Places a marker 0.01 units above a ball ellipse's position and turns it to face along the
 * ellipse's alignment; SetTransparency writes the material's _Transparency float.
 */
using static OfficialReview;
using UnityEngine;

public class BallShade : MonoBehaviour
{
    [SerializeField] private Renderer _renderer;
    private float _yOffset = 0.01f;

    public void Show(BallEllipse ballEllipse)
    {
        var position = ballEllipse.Position.To3d();
        transform.position = position + Vector3.up * _yOffset;
        transform.LookAt(transform.position + ballEllipse.Alignment.To3d().normalized);
    }

    public void SetTransparency(float t)
    {
        _renderer.material.SetFloat("_Transparency", t);
    }
}
