/*
 * Links an entity to its BallVisual. Position reads and moves that visual's GameObject transform.
 * TrailForce passes through to the visual's GetTrailForce and SetTrailForce, so Visual must be set
 * before either property is used.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Game]
public class BallVisualComponent : IComponent
{
    public BallVisual Visual;

    public Vector3 Position
    {
        get { return Visual.gameObject.transform.position; }
        set {Visual.gameObject.transform.position = value;}
    }

    public BallTrailForce TrailForce
    {
        get { return Visual.GetTrailForce();}
        set {Visual.SetTrailForce(value);}
    }
}
