/*
 * Spins its transform about _axis by _rotationSpeed degrees per second while running; Stop puts
 * back the rotation saved by Start.
 */
using UnityEngine;

public partial class SimpleRotator : MonoBehaviour
{
    [SerializeField]
    private float _rotationSpeed;

    bool _running;
    Quaternion _orignalRotation;

    public void Start()
    {
        // The guard stops a second Start from saving an already rotated pose; Unity also calls
        // Start once by itself.
        if (_running)
            return;

        _running = true;

        _orignalRotation = transform.localRotation;
    }

    public void Stop()
    {
        if (!_running)
            return;

        _running = false;

        transform.localRotation = _orignalRotation;
    }

    private void Update()
    {
        if (!_running)
            return;

        transform.localRotation *= Quaternion.AngleAxis(
            _rotationSpeed * Time.deltaTime, _axis);
    }
}
