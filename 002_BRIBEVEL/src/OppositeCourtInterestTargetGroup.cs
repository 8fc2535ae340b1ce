/*
 * Target group of the opponent and the four court corners, each in a fixed slot. The first setter
 * call builds the slot array, so either setter may come first. Init replaces m_Targets entirely,
 * dropping anything assigned there before.
 */
using Cinemachine;
using UnityEngine;

public class OppositeCourtInterestTargetGroup : CinemachineTargetGroup
{
    private const int OPPONENT_INDEX = 0;
    private const int RIGHT_TOP_INDEX = 1;
    private const int LEFT_TOP_INDEX = 2;
    private const int LEFT_BOTTOM_INDEX = 3;
    private const int RIGHT_BOTTOM_INDEX = 4;
    private const int SIZE = 5;

    private bool _init;

    private void Init()
    {
        _init = true;

        m_Targets = new CinemachineTargetGroup.Target[SIZE];

        // Opponent target
        m_Targets[OPPONENT_INDEX].weight = 1.5f;
        // The opponent weighs 1.5 against 1 for each corner, so it pulls harder, and a zero radius
        // treats every member as a point.
        m_Targets[OPPONENT_INDEX].radius = 0.0f;

        for (int i = RIGHT_TOP_INDEX; i <= RIGHT_BOTTOM_INDEX; i++)
        {
            m_Targets[i].weight = 1f;
            m_Targets[i].radius = 0.0f;
        }
    }

    public void SetCourtInterestPoints(CourtInterestPointsHolder holder)
    {
        if (!_init)
        {
            Init();
        }

        // The corner slots take the holder's transforms in the order right-top, left-top,
        // left-bottom, right-bottom.
        m_Targets[RIGHT_TOP_INDEX].target = holder.RightTop;
        m_Targets[LEFT_TOP_INDEX].target = holder.LeftTop;
        m_Targets[LEFT_BOTTOM_INDEX].target = holder.LeftBottom;
        m_Targets[RIGHT_BOTTOM_INDEX].target = holder.RightBottom;
    }

    public void SetOpponentTransform(Transform character)
    {
        if (!_init)
        {
            Init();
        }

        m_Targets[OPPONENT_INDEX].target = character;
    }
}
