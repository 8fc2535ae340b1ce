using UnityEngine;

public partial class NetCollisionTest
{
    private Vector3 collisionPosition;
}
