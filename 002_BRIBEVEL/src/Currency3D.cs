/*
 * Empty marker component identifying the coin and gem prefabs that CurrencyAnimationBehaviour
 * instantiates and moves.
 */
using UnityEngine;

public class Currency3D : MonoBehaviour
{
}
