/*
 * Rotates the assigned RectTransform around Z by _rotateSpeed degrees per second; scaling by
 * Time.deltaTime keeps the speed independent of frame rate.
 */
using UnityEngine;

public class Spinner : MonoBehaviour
{
    [SerializeField]
    private RectTransform _spinner;

    [SerializeField]
    private float _rotateSpeed;

    public void Update()
    {
        _spinner.Rotate(0, 0, _rotateSpeed * Time.deltaTime);
    }
}
