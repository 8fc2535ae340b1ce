/*
 * Satisfies the trajectory visual interface with Hide, SetVisual and SetColor bodies that do
 * nothing.
 */
using UnityEngine;

public class NullTrajectoryVisual : ITrajectoryVisual
{
    public GameObject gameObject => new GameObject("NullTrajectoryVisual");

    public void Hide()
    {
        
    }

    public void SetVisual(BallTrajectoryPreview trajectory)
    {
        
    }

    public void SetColor(Color color)
    {
        
    }
}
