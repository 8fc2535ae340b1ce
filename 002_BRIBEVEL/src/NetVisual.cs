/*
 * Exposes the net's Cloth component, which is assigned in the inspector.
 */
using UnityEngine;

public class NetVisual : MonoBehaviour
{
    [SerializeField] private Cloth _cloth = null;

    public Cloth Cloth => _cloth;
}
