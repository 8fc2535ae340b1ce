/*
 * Shows serve speed and whether it is the player's own serve.
 */
using UnityEngine;

public interface IServeSpeedView
{
    void SetServeSpeed(float speed, bool myServe);
    void SetParent(Transform parent);
}
