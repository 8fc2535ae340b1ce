/*
 * Trajectory display that can hide, show a given preview and change color.
 */
using UnityEngine;

public interface ITrajectoryVisual
{
    void Hide();
    void SetVisual(BallTrajectoryPreview trajectory);
    void SetColor(Color color);
    GameObject gameObject { get; }
}
