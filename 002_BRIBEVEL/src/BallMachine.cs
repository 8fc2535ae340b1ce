/*
 * Exposes the head and top Transforms, which are assigned in the Inspector, as read-only
 * properties for other components to position against.
 */
using UnityEngine;

public class BallMachine : MonoBehaviour {

    [SerializeField] private Transform _headTransform;
    [SerializeField] private Transform _topTransform;

    public Transform HeadTransform
    {
        get { return _headTransform; }
    }

    public Transform TopTransform
    {
        get { return _topTransform; }
    }
}
