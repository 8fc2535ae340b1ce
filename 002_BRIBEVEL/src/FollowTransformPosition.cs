/*
 * Every Update, in edit mode as well, puts this object at the target's position plus Offset; a
 * null target throws.
 */
using UnityEngine;

[ExecuteInEditMode]
public partial class FollowTransformPosition : MonoBehaviour
{
    [SerializeField]
    private Transform _target;

    public Transform Target { get => _target; set => _target = value; }
    public Vector3 Offset { get => _offset; set => _offset = value; }

    private void Update()
    {
        transform.position = _target.position + _offset;
    }
}
