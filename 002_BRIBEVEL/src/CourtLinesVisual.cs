/*
 * Switches the court between two line sets, rally and official review, and each setter leaves
 * exactly one of them active.
 */
using UnityEngine;

public class CourtLinesVisual : MonoBehaviour, ICourtLinesVisual
{
    [SerializeField]
    private GameObject _officialReviewCourtLines;
    [SerializeField]
    private GameObject _rallyCourtLines;

    public void SetGameplayVisual()
    {
        _officialReviewCourtLines.SetActive(false);
        _rallyCourtLines.SetActive(true);
    }

    public void SetOfficialReviewVisual()
    {
        _officialReviewCourtLines.SetActive(true);
        _rallyCourtLines.SetActive(false);
    }

    public void SetRenderQueue()
    {
        // Renderer.material gives each renderer its own material instance. Queue 1997 sits just
        // under Unity's Geometry queue (2000), so these lines draw before opaque geometry that
        // uses the default queue.
        _officialReviewCourtLines.GetComponent<MeshRenderer>().material.renderQueue = 1997;
        _rallyCourtLines.GetComponent<MeshRenderer>().material.renderQueue = 1997;
    }
}
