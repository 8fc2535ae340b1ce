/*
 * Finds the x at which a player waits for a stroke, keeping the player's z.
 */
using Entitas;
using UnityEngine;

public class WaitStrategy
{
    public static Vector3 GetWaitPosition(Vector3 playerPosition,
        Vector3 strokeLandPosition, float waitPositionOffsetP, float maxXWaitPosOffset)
    {
        Vector3 waitPosition = playerPosition;
        float xStroke = strokeLandPosition.x;
        float zStroke = strokeLandPosition.z;
        float zPlayer = waitPosition.z;

        float zDestination = -waitPositionOffsetP * Mathf.Sign(zStroke);

        // Projects the line from the landing point to (0, zDestination) onto the player's z; for
        // example landing (2, 4), offset 1 and player z -3 give x = 2*(-4)/5 = -1.6.
        float x = xStroke*(zPlayer - zDestination) / (zStroke - zDestination);

        if (x > maxXWaitPosOffset) x = maxXWaitPosOffset;
        if (x < -maxXWaitPosOffset) x = -maxXWaitPosOffset;

        waitPosition.x = x;

        return waitPosition;
    }
}
