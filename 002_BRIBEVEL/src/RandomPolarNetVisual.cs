/*
 * Drives a net aiming display made of a scaled root, a ground target marker, two court-bounds
 * transforms, a projected net mesh and a toroid error ring. The properties write straight to the
 * serialized transforms and renderer, and the two methods pass data on to the net mesh and the
 * toroid.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomPolarNetVisual : MonoBehaviour
{
    #region Private Attributes

    [SerializeField]
    private Transform _scaleTransform;
    [SerializeField]
    private MeshRenderer _renderer;
    [SerializeField]
    private Transform _targetTransform;
    [SerializeField]
    private Transform _courtInboundsTransform;
    [SerializeField]
    private Transform _courtInbounds2ndTransform;
    [SerializeField]
    private NetProjectionMesh _netProjection;
    [SerializeField]
    private ToroidPolarErrorVisual _toroidErrorVisual;

    #endregion Private Attributes

    #region Public Properties

    public bool Visible
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }

    /// <summary>
    /// Setting multiplies by 2 / 0.85 on every axis, e.g. 0.85 gives a uniform local scale of 2;
    /// reading returns that raw x scale, so it then reads back 2.
    /// </summary>
    public float Scale
    {
        get { return _scaleTransform.localScale.x; }
        set { _scaleTransform.localScale = 2f * new Vector3(value, value, value) / 0.85f; }
    }

    public Vector3 TargetPosition
    {
        get { return _targetTransform.position; }
        // Keeps x and z but pins the marker's height to 0.002 whatever y is passed.
        set { _targetTransform.position = new Vector3(value.x, 0.002f, value.z); }
    }

    public Vector3 TargetDirection
    {
        get { return _targetTransform.rotation.eulerAngles; }
        // Faces the marker toward a point offset by value from this object's position, not the
        // marker's; reading gives Euler angles, not that direction.
        set { _targetTransform.LookAt(transform.position + value); }
    }

    public bool TargetPositionVisible
    {
        get { return _targetTransform.gameObject.activeSelf; }
        set { _targetTransform.gameObject.SetActive(value); }
    }

    public bool NetVisible
    {
        get { return _renderer.gameObject.activeSelf; }
        set { _renderer.gameObject.SetActive(value); }
    }

    public Rect CourtInbounds
    {
        get
        {
            // The corner is the position minus half the scale, e.g. x 3 with scale x 4 gives a
            // left edge at 1.
            var position = new Vector2(_courtInboundsTransform.position.x - _courtInboundsTransform.localScale.x / 2f, _courtInboundsTransform.position.y - _courtInboundsTransform.localScale.y / 2f);
            return new Rect(position.x, position.y, _courtInboundsTransform.localScale.x, _courtInboundsTransform.localScale.y);
        }
        set
        {
            // The rect's 2D center maps to world x and z at height 0, and its width and height to
            // scale x and y; the second transform gets identical values.
            _courtInboundsTransform.position = new Vector3(value.center.x, 0f, value.center.y);
            _courtInboundsTransform.localScale = new Vector3(value.width, value.height, 1f);

            _courtInbounds2ndTransform.position = new Vector3(value.center.x, 0f, value.center.y);
            _courtInbounds2ndTransform.localScale = new Vector3(value.width, value.height, 1f);
        }
    }
    #endregion Public Properties

    #region MonoBehavior
    // Use this for initialization
    private void Awake()
    {
        _toroidErrorVisual.SetAlpha(0.7f);
    }
    #endregion MonoBehavior

    #region Public Methods
    public void UpdateNetProjection(List<Vector3> lineProjectionPoints)
    {
        // Rewrites the caller's list in place as offsets from this object's position before the
        // mesh is built.
        for (int i = 0; i < lineProjectionPoints.Count; i++)
            lineProjectionPoints[i] = lineProjectionPoints[i] - transform.position;

        _netProjection.UpdateMesh(lineProjectionPoints);
    }

    public void SetToroidRadialDisplacement(float displacement)
    {
        _toroidErrorVisual.SetToroidRadialDisplacement(displacement);
    }
    #endregion Public Methods
}
