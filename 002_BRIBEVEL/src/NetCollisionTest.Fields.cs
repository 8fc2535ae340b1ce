/*
 * Stores one private position vector, which is zero until it is assigned.
 */
using UnityEngine;

public partial class NetCollisionTest
{
    Vector3 collisionPosition;
}
