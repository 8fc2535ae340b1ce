/*
 * Target group of the local player, the opponent and the four court corners, each in a fixed slot.
 * Init runs on the first setter call and replaces m_Targets, so the setters may come in any order.
 * SetCourtTargetRadius lets a caller size the corner members.
 */
using Cinemachine;
using System;
using UnityEngine;

public class WholeCourtInterestTargetGroup : CinemachineTargetGroup
{
    private const int PLAYER_INDEX = 0;
    private const int OPPONENT_INDEX = 1;
    private const int RIGHT_TOP_INDEX = 2;
    private const int LEFT_TOP_INDEX = 3;
    private const int LEFT_BOTTOM_INDEX = 4;
    private const int RIGHT_BOTTOM_INDEX = 5;
    private const int SIZE = 6;

    private bool _init;

    private void Init()
    {
        _init = true;

        m_Targets = new CinemachineTargetGroup.Target[SIZE];

        // Player target
        m_Targets[PLAYER_INDEX].weight = 1.5f;
        // Player and opponent each weigh 1.5; only the player gets a 0.5 radius, so Cinemachine
        // sizes the group around a sphere for it rather than a point.
        m_Targets[PLAYER_INDEX].radius = 0.5f;

        // Opponent target
        m_Targets[OPPONENT_INDEX].weight = 1.5f;
        m_Targets[OPPONENT_INDEX].radius = 0.0f;

        for (int i = RIGHT_TOP_INDEX; i <= RIGHT_BOTTOM_INDEX; i++)
        {
            m_Targets[i].weight = 1f;
            m_Targets[i].radius = 0.0f;
        }

        // The loop gives every corner weight 1, then the two bottom corners drop to 0.6, so the
        // top corners pull harder.
        m_Targets[RIGHT_BOTTOM_INDEX].weight = 0.6f;
        m_Targets[LEFT_BOTTOM_INDEX].weight = 0.6f;
    }

    public void SetCourtInterestPoints(CourtInterestPointsHolder holder)
    {
        if (!_init)
        {
            Init();
        }

        m_Targets[RIGHT_TOP_INDEX].target = holder.RightTop;
        m_Targets[LEFT_TOP_INDEX].target = holder.LeftTop;
        m_Targets[LEFT_BOTTOM_INDEX].target = holder.LeftBottom;
        m_Targets[RIGHT_BOTTOM_INDEX].target = holder.RightBottom;
    }

    public void SetLocalPlayer(Transform character)
    {
        if (!_init)
        {
            Init();
        }

        m_Targets[PLAYER_INDEX].target = character;
    }

    public void SetOpponentTransform(Transform character)
    {
        if (!_init)
        {
            Init();
        }

        m_Targets[OPPONENT_INDEX].target = character;
    }

    public void SetCourtTargetRadius(Func<CinemachineTargetGroup.Target, float> distance)
    {
        if (!_init)
        {
            Init();
        }

        // The delegate receives each corner's slot entry and returns its radius; the player and
        // opponent radii are left alone. A delegate that returns 2 makes all four corner radii 2.
        // If it is called before SetCourtInterestPoints, it sees slots with no target.
        m_Targets[RIGHT_TOP_INDEX].radius = distance.Invoke(m_Targets[RIGHT_TOP_INDEX]);
        m_Targets[LEFT_TOP_INDEX].radius = distance.Invoke(m_Targets[LEFT_TOP_INDEX]);
        m_Targets[LEFT_BOTTOM_INDEX].radius = distance.Invoke(m_Targets[LEFT_BOTTOM_INDEX]);
        m_Targets[RIGHT_BOTTOM_INDEX].radius = distance.Invoke(m_Targets[RIGHT_BOTTOM_INDEX]);
    }
}
