/*
 * Draws a movement target with a line from the target back to the source. After TurnOn the line
 * stays hidden until EnableTrajectory, and the target sprite shows only after SetAutomatic.
 */
using UnityEngine;
using DG.Tweening;

public class MovementInputVisual : MonoBehaviour
{
    [SerializeField] private SpriteRenderer _target = null;
    [SerializeField] private LineRenderer _lineRenderer = null;

    public void SetSourceAndTarget(Vector3 source, Vector3 target)
    {
        var positions = new[] { target, source };
        _lineRenderer.SetPositions(positions);
        transform.position = target;
    }

    private void Start()
    {
        // Start runs once, on the first frame the object is active, so a SetAutomatic call made
        // before then is undone here.
        _target.gameObject.SetActive(false);
    }

    public void TurnOn()
    {
        this.gameObject.SetActive(true);
        _lineRenderer.enabled = false;
    }

    public void EnableTrajectory()
    {
        _lineRenderer.enabled = true;
    }

    public void SetAutomatic()
    {
        _target.gameObject.SetActive(true);
    }

    public void TurnOff()
    {
        this.gameObject.SetActive(false);
    }
}
