/*
 * Answers court-geometry and serve questions for a match by combining three pluggable rules with
 * the court properties. Methods that depend on the score take both team scores and ask
 * _serveSideRule for the court side. They resolve the requesting team's half through
 * GetHalfCourtSide, then pass side and half to TennisCourtProperties to get a point or a Rect. Net
 * geometry, court limits and danger rects pass straight through to the court properties, and
 * server identity passes through to _serveRule. Copy builds a new Rules whose three rule objects
 * come from their own Copy methods.
 */
using UnityEngine;
public class Rules
{
    private readonly int _pointsToWinGame;
    private IServeRule _serveRule;
    private IServeSideRule _serveSideRule;
    /// <summary>
    /// Consulted by GetHalfCourtSide for the half of team A or team B, and copied by Copy.
    /// </summary>
    private IHalfCourtSideRule _halfCourtSideRules;
    private TennisCourtProperties _courtProperties;

    public int PointsToWinGame => _pointsToWinGame;
    public TennisCourtProperties TennisCourtProperties => _courtProperties;
    public IServeRule ServeRule => _serveRule;

    public Rules(int pointsToWinGame,
        IServeRule serveRule,
        IServeSideRule serveSideRule,
        IHalfCourtSideRule halfCourtSideRules,
        TennisCourtProperties courtProperties
    )
    {
        _pointsToWinGame = pointsToWinGame;
        _serveRule = serveRule;
        _serveSideRule = serveSideRule;
        _halfCourtSideRules = halfCourtSideRules;
        _courtProperties = courtProperties;
    }

    public float GetNetHeight(Vector3 strokeDir, Vector3 ballPosition)
    {
        return _courtProperties.GetNetHeight(strokeDir, ballPosition);
    }

    public Vector3 GetNetDeucePoint()
    {
        return _courtProperties.GetNetDeucePoint();
    }

    public Vector3 GetNetAdPoint()
    {
        return _courtProperties.GetNetAdPoint();
    }

    public Vector3 GetNetCenterPoint()
    {
        return _courtProperties.GetNetCenterPoint();
    }

    /// <summary>
    /// Picks the T position on the requesting team's own half. For example, a team mapped to
    /// Positive gets PositiveTPosition, and any other half gets NegativeTPosition.
    /// </summary>
    public Vector3 GetTPosition(Team requestorTeam)
    {
        Vector3 targetPos = _courtProperties.NegativeTPosition;

        if (GetHalfCourtSide(requestorTeam) == HalfCourtSide.Positive)
        {
            targetPos = _courtProperties.PositiveTPosition;
        }

        return targetPos;
    }

    /// <summary>
    /// Uses the half opposite the given point. A z of -3 yields Positive and so PositiveTPosition,
    /// while a z of 4 yields NegativeTPosition.
    /// </summary>
    public Vector3 GetOpposingTPosition(Vector3 currentPosition)
    {
        Vector3 targetPos = _courtProperties.NegativeTPosition;

        if (GetOpposingHalfCourtSide(currentPosition) == HalfCourtSide.Positive)
        {
            targetPos = _courtProperties.PositiveTPosition;
        }

        return targetPos;
    }

    /// <summary>
    /// Takes the rect's y range as the baseline z. With yMin 2 and yMax 8, a team on the Negative
    /// half gets 8 and a team on the Positive half gets 2.
    /// </summary>
    public float GetServeBaseline(int scoreA, int scoreB, Team requestorTeam)
    {
        Rect serviceRect = GetServeInboundsRect(scoreA, scoreB, requestorTeam);
        float baselineZ = serviceRect.yMax;

        if (GetHalfCourtSide(requestorTeam) == HalfCourtSide.Positive)
        {
            baselineZ = serviceRect.yMin;
        }

        return baselineZ;
    }

    /// <summary>
    /// Makes the same edge choice as GetServeBaseline, but on the rally inbounds rect: a
    /// Positive-half team gets yMin and any other team gets yMax.
    /// </summary>
    public float GetRallyBaseline(int scoreA, int scoreB, Team requestorTeam)
    {
        Rect rallyRect = GetRallyInboundsRect(scoreA, scoreB, requestorTeam);
        float baselineZ = rallyRect.yMax;

        if (GetHalfCourtSide(requestorTeam) == HalfCourtSide.Positive)
        {
            baselineZ = rallyRect.yMin;
        }

        return baselineZ;
    }

    /// <summary>
    /// The serve side comes from the scores and the half comes from the team. The court properties
    /// map that pair to a walk Rect.
    /// </summary>
    public Rect GetServerWalkableArea(int scoreA, int scoreB, Team requestorTeam)
    {
        CourtSide serveSide = _serveSideRule.GetServeSide(scoreA, scoreB);
        HalfCourtSide halfCourtSide = GetHalfCourtSide(requestorTeam);

        return _courtProperties.GetServerWalkArea(serveSide, halfCourtSide);
    }

    /// <summary>
    /// Uses the same side and half lookup as GetServerWalkableArea, but asks for the service
    /// receiver's walk area instead.
    /// </summary>
    public Rect GetServiceReceiverWalkableArea(int scoreA, int scoreB, Team requestorTeam)
    {
        CourtSide serveSide = _serveSideRule.GetServeSide(scoreA, scoreB);
        HalfCourtSide halfCourtSide = GetHalfCourtSide(requestorTeam);

        return _courtProperties.GetServiceReceiverWalkArea(serveSide, halfCourtSide);
    }

    /// <summary>
    /// Depends only on the team's half, so the scores play no part in the rally walk area.
    /// </summary>
    public Rect GetRallyWalkableArea(Team requestorTeam)
    {
        HalfCourtSide halfCourtSide = GetHalfCourtSide(requestorTeam);

        return _courtProperties.GetRallyWalkArea(halfCourtSide);
    }

    /// <summary>
    /// The service inbounds Rect follows the serve side, so it depends on both scores as well as on
    /// the team's half.
    /// </summary>
    public Rect GetServeInboundsRect(int scoreA, int scoreB, Team requestorTeam)
    {
        CourtSide serveSide = _serveSideRule.GetServeSide(scoreA, scoreB);
        HalfCourtSide halfCourtSide = GetHalfCourtSide(requestorTeam);

        return _courtProperties.GetServiceInboundsRect(serveSide, halfCourtSide);
    }

    public Rect GetRallyInboundsRect(int scoreA, int scoreB, Team requestorTeam)
    {
        _serveSideRule.GetServeSide(scoreA, scoreB);
        HalfCourtSide halfCourtSide = GetHalfCourtSide(requestorTeam);

        return _courtProperties.GetRallyInboundsRect(halfCourtSide);
    }

    public int GetServer(int scoreA, int scoreB)
    {
        return _serveRule.GetServer(scoreA, scoreB);
    }

    public Team GetServerTeam(int scoreA, int scoreB)
    {
        return _serveRule.GetServerTeam(scoreA, scoreB);
    }

    /// <summary>
    /// Returns the serve position for the side given by the scores and the half owned by the team.
    /// </summary>
    public Vector3 GetServerPosition(int scoreA, int scoreB, Team team)
    {
        CourtSide courtSide = _serveSideRule.GetServeSide(scoreA, scoreB);
        HalfCourtSide halfCourtSide = GetHalfCourtSide(team);

        return _courtProperties.GetServePosition(courtSide, halfCourtSide);
    }

    /// <summary>
    /// Mirrors GetServerPosition but asks for the receiving position instead.
    /// </summary>
    public Vector3 GetServeReceiverPosition(int scoreA, int scoreB, Team team)
    {
        CourtSide courtSide = _serveSideRule.GetServeSide(scoreA, scoreB);
        HalfCourtSide halfCourtSide = GetHalfCourtSide(team);

        return _courtProperties.GetServeReceivePosition(courtSide, halfCourtSide);
    }

    public CourtSide GetServeSide(int scoreA, int scoreB)
    {
        return _serveSideRule.GetServeSide(scoreA, scoreB);
    }

    /// <summary>
    /// Starts from team A's half and switches only for Team.B, so any other Team value resolves to
    /// team A's half.
    /// </summary>
    public HalfCourtSide GetHalfCourtSide(Team requestorTeam)
    {
        HalfCourtSide halfCourtSide = _halfCourtSideRules.GetTeamACourtSide();

        if (requestorTeam == Team.B)
        {
            halfCourtSide = _halfCourtSideRules.GetTeamBCourtSide();
        }

        return halfCourtSide;
    }

    /// <summary>
    /// Classifies by sign of z only and gives the other half: z of exactly 0 counts as Positive, so
    /// a point on the net line gets the negative half.
    /// </summary>
    public HalfCourtSide GetOpposingHalfCourtSide(Vector3 position)
    {
        HalfCourtSide positionSide = HalfCourtSide.Negative;

        if (position.z < 0)
        {
            positionSide = HalfCourtSide.Positive;
        }

        return positionSide;
    }

    public Rect GetCourtLimits()
    {
        return _courtProperties.CourtLimitsRect;
    }

    public System.Collections.Generic.List<Rect> GetDangerRects()
    {
        return _courtProperties.DangerRects;
    }

    /// <summary>
    /// The three rule objects go through their own Copy methods, while the points target and
    /// _courtProperties are passed along as they are.
    /// </summary>
    public Rules Copy()
    {
        return new Rules(_pointsToWinGame, _serveRule.Copy(), _serveSideRule.Copy(), _halfCourtSideRules.Copy(), _courtProperties);
    }
}
