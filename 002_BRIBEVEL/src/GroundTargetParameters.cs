/*
 * Mutable holder for a ground target's position, point value and 2D scale; scale is fixed at
 * construction while position and points can be reassigned.
 */
using UnityEngine;

public partial class GroundTargetParameters
{
    public Vector3 Position { get { return _position; } set { _position = value; } }
    
    public int Points { get { return _points; } set { _points = value; } }
    
    public Vector2 Scale { get { return _scale; } }
    
    private int _points;
    
    private Vector2 _scale;
    
    public GroundTargetParameters(Vector3 position, int points, Vector2 scale)
    {
        _position = position;
        _points = points;
        _scale = scale;
    }
}
