/*
 * Court geometry asset: rectangles and positions for the positive and negative halves and their
 * deuce and ad service courts, plus the net profile. Public getters choose by HalfCourtSide,
 * treating anything not Positive as the negative half, then private helpers choose by CourtSide,
 * treating anything not AdCourt as deuce, so the zero starting value in each getter is always
 * overwritten by a stored one. Net height comes from the stored center and deuce post points by
 * straight-line interpolation mirrored about x 0.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public partial class TennisCourtProperties : ScriptableObject
{
    /// <summary>
    /// Rect is a struct, so callers receive a copy and cannot change the asset through these
    /// getters.
    /// </summary>
    public Rect SinglesCourtRect
    {
        get
        {
            return _singlesCourtRect;
        }
    }
    
    public Rect DoublesCourtRect
    {
        get
        {
            return _doublesCourtRect;
        }
    }
    
    public Rect CourtLimitsRect
    {
        get
        {
            return _courtLimitRect;
        }
    }
    
    public Vector3 PositiveTPosition
    {
        get
        {
            return _positiveTPosition;
        }
    }
    
    public Vector3 NegativeTPosition
    {
        get
        {
            return _negativeTPosition;
        }
    }
    
    /// <summary>
    /// Returns the serialized list itself, not a copy, so changes made by callers alter the asset's
    /// list.
    /// </summary>
    public List<Rect> DangerRects
    {
        get
        {
            return _dangerRects;
        }
    }

    [SerializeField]
    [Header("Outer Bounds")]
    private Rect                    _singlesCourtRect;
    
    [SerializeField]
    private Rect                    _doublesCourtRect;
    
    [SerializeField]
    private Rect                    _courtLimitRect;
    
    [SerializeField]
    private List<Rect>              _dangerRects;
    
    /// <summary>
    /// Rally inbounds are keyed by half only; the serve inbounds below need both half and service
    /// court.
    /// </summary>
    [Header("Rally Inbounds")]
    [SerializeField]
    private Rect                    _positiveRallyInbounds;

    [SerializeField]
    private Rect                    _negativeRallyInbounds;
    
    [Header("Serve Inbounds")]
    [SerializeField]
    private Rect                    _positiveDeuceServeInbounds;
    
    [SerializeField]
    private Rect                    _negativeAdServeInbounds;
    
    [SerializeField]
    private Rect                    _positiveAdServeInbounds;
    
    [SerializeField]
    private Rect                    _negativeDeuceServeInbounds;

    
    /// <summary>
    /// Walk-area rectangles follow the same half and service-court keying as the inbounds.
    /// </summary>
    [SerializeField]
    [Header("Server Walk Area")]
    private Rect                    _positiveAdServeWalkArea;
    
    [SerializeField]
    private Rect                    _negativeAdServeWalkArea;
    
    [SerializeField]
    private Rect                    _positiveDeuceServeWalkArea;
    
    [SerializeField]
    private Rect                    _negativeDeuceServeWalkArea;
    
    
    [SerializeField]
    [Header("Receiver Walk Area")]
    private Rect                    _positiveAdReceiveServeWalkArea;
    
    [SerializeField]
    private Rect                    _negativeAdReceiveServeWalkArea;
    
    [SerializeField]
    private Rect                    _positiveDeuceReceiveServeWalkArea;
    
    [SerializeField]
    private Rect                    _negativeDeuceReceiveServeWalkArea;
    
    
    [Header("Rally Walk Area")]
    [SerializeField]
    private Rect                    _positiveRallyWalkArea;
    
    [SerializeField]
    private Rect                    _negativeRallyWalkArea;
    
    
    /// <summary>
    /// Chooses on half first, then on service court in the private helper; e.g. Negative and
    /// AdCourt return _negativeAdServePosition.
    /// </summary>
    public Vector3 GetServePosition(CourtSide courtSide, HalfCourtSide halfSide)
    {
        Vector3 result = Vector3.zero;
        
        if(halfSide == HalfCourtSide.Positive)
        {
            result = GetPositiveServePosition(courtSide);
        }
        else
        {
            result = GetNegativeServePosition(courtSide);
        }
        
        return result;
    }
    
    /// <summary>
    /// Receive positions use their own fields but the same half-then-court choice as serve
    /// positions.
    /// </summary>
    public Vector3 GetServeReceivePosition(CourtSide courtSide, HalfCourtSide halfSide)
    {
        Vector3 result = Vector3.zero;
        
        if(halfSide == HalfCourtSide.Positive)
        {
            result = GetPositiveServeReceivePosition(courtSide);
        }
        else
        {
            result = GetNegativeServeReceivePosition(courtSide);
        }
        
        return result;
    }
    
    /// <summary>
    /// E.g. Positive and AdCourt return _positiveAdServeWalkArea; any other CourtSide gives the
    /// deuce area.
    /// </summary>
    public Rect GetServerWalkArea(CourtSide courtSide, HalfCourtSide halfSide)
    {
        Rect result = Rect.zero;
        
        if(halfSide == HalfCourtSide.Positive)
        {
            result = GetPositiveServerWalkArea(courtSide);
        }
        else
        {
            result = GetNegativeServerWalkArea(courtSide);
        }
        
        return result;
    }
    
    public Rect GetServiceReceiverWalkArea(CourtSide courtSide, HalfCourtSide halfSide)
    {
        Rect result = Rect.zero;
        
        if(halfSide == HalfCourtSide.Positive)
        {
            result = GetPositiveServiceReceiverWalkArea(courtSide);
        }
        else
        {
            result = GetNegativeServiceReceiverWalkArea(courtSide);
        }
        
        return result;
    }
    
    public Rect GetRallyWalkArea(HalfCourtSide halfSide)
    {
        Rect result = Rect.zero;
        
        if(halfSide == HalfCourtSide.Positive)
        {
            result = _positiveRallyWalkArea;
        }
        else
        {
            result = _negativeRallyWalkArea;
        }
        
        return result;
    }

    /// <summary>
    /// Same two-level choice; e.g. Positive and DeuceCourt return _positiveDeuceServeInbounds.
    /// </summary>
    public Rect GetServiceInboundsRect(CourtSide courtSide, HalfCourtSide halfSide)
    {
        Rect result = Rect.zero;
        
        if(halfSide == HalfCourtSide.Positive)
        {
            result = GetPositiveServiceInboundsRect(courtSide);
        }
        else
        {
            result = GetNegativeServiceInboundsRect(courtSide);
        }
        
        return result;
    }
    
    public Rect GetRallyInboundsRect(HalfCourtSide halfSide)
    {
        Rect result = Rect.zero;
        
        if(halfSide == HalfCourtSide.Positive)
        {
            result = _positiveRallyInbounds;
        }
        else
        {
            result = _negativeRallyInbounds;
        }
        
        return result;
    }
    
    /// <summary>
    /// Uses the x value TrajectoryMath.GetXAxisIntersectionX returns for these vectors; beyond the
    /// posts the height is 0.
    /// </summary>
    public float GetNetHeight(Vector3 strokeDirection, Vector3 ballPosition)
    {     
        return GetNetHeight(TrajectoryMath.GetXAxisIntersectionX(strokeDirection, ballPosition), 0);
    }
    
    /// <summary>
    /// Same interpolation, but beyond the posts it returns the deuce post height instead of 0, so
    /// the net is treated as continuing flat; e.g. with a 1.1 post, any x past the post gives 1.1.
    /// </summary>
    public float GetExpandedNetHeight(float xPosition)
    {
        return GetNetHeight(xPosition, _netDeuceHeight.y);
    }
    
    /// <summary>
    /// Between -deuce.x and +deuce.x inclusive, height changes linearly with |x| starting from the
    /// center height, so the center point is taken to sit at x 0 and negative x mirrors the deuce
    /// post. Example: center 0.9, post 1.1 at x 5, so m is 0.04 and x -2.5 gives 1.0. Equal x
    /// values for the two points make m infinite or NaN; outside the range outOfBoundsHeight is
    /// returned as is.
    /// </summary>
    public float GetNetHeight(float xPosition, float outOfBoundsHeight)
    {
        float x         = xPosition;
        float y         = outOfBoundsHeight;
        
        if(-_netDeuceHeight.x <= x && x <= _netDeuceHeight.x)
        {
            float m     = (_netDeuceHeight.y - _netCenterHeight.y) / (_netDeuceHeight.x - _netCenterHeight.x);
            float b     = _netCenterHeight.y;
            y           = m * Mathf.Abs(x) + b;
        }
        
        return y;
    }
    
    /// <summary>
    /// Returns the same point whose x bounds and y sets the interpolated net height.
    /// </summary>
    public Vector3 GetNetDeucePoint()
    {
        return _netDeuceHeight;
    }
    
    public Vector3 GetNetAdPoint()
    {
        return _netAdHeight;
    }
    
    public Vector3 GetNetCenterPoint()
    {
        return _netCenterHeight;
    }

    /// <summary>
    /// Starts from the deuce value and switches only for AdCourt, so any other CourtSide falls back
    /// to deuce; every private helper below follows this pattern.
    /// </summary>
    private Vector3 GetPositiveServePosition(CourtSide courtSide)
    {
        Vector3 result = Vector3.zero;
            
        result = _positiveDeuceServePosition;
        
        if(courtSide == CourtSide.AdCourt)
        {
            result = _positiveAdServePosition;
        }
        
        return result;
    }

    private Vector3 GetNegativeServePosition(CourtSide courtSide)
    {
        Vector3 result = Vector3.zero;
            
        result = _negativeDeuceServePosition;
        
        if(courtSide == CourtSide.AdCourt)
        {
            result = _negativeAdServePosition;
        }
        
        return result;
    }
    
    private Vector3 GetPositiveServeReceivePosition(CourtSide courtSide)
    {
        Vector3 result = Vector3.zero;
        
        result = _positiveDeuceReceivePosition;
        
        if(courtSide == CourtSide.AdCourt)
        {
            result = _positiveAdReceivePosition;
        }
        
        return result;
    }
    
    private Vector3 GetNegativeServeReceivePosition(CourtSide courtSide)
    {
        Vector3 result = Vector3.zero;
        
        result = _negativeDeuceReceivePosition;
        
        if(courtSide == CourtSide.AdCourt)
        {
            result = _negativeAdReceivePosition;
        }
        
        return result;
    }
    
    private Rect GetPositiveServerWalkArea(CourtSide courtSide)
    {
        Rect result = Rect.zero;
            
        result = _positiveDeuceServeWalkArea;
        
        if(courtSide == CourtSide.AdCourt)
        {
            result = _positiveAdServeWalkArea;
        }
        
        return result;
    }

    private Rect GetNegativeServerWalkArea(CourtSide courtSide)
    {
        Rect result = Rect.zero;
            
        result = _negativeDeuceServeWalkArea;
        
        if(courtSide == CourtSide.AdCourt)
        {
            result = _negativeAdServeWalkArea;
        }
        
        return result;
    }
    
    private Rect GetPositiveServiceReceiverWalkArea(CourtSide courtSide)
    {
        Rect result = Rect.zero;
        
        result = _positiveDeuceReceiveServeWalkArea;
        
        if(courtSide == CourtSide.AdCourt)
        {
            result = _positiveAdReceiveServeWalkArea;
        }
        
        return result;
    }

    private Rect GetNegativeServiceReceiverWalkArea(CourtSide courtSide)
    {
        Rect result = Rect.zero;
        
        result = _negativeDeuceReceiveServeWalkArea;
        
        if(courtSide == CourtSide.AdCourt)
        {
            result = _negativeAdReceiveServeWalkArea;
        }
        
        return result;
    }
    
    private Rect GetPositiveServiceInboundsRect(CourtSide courtSide)
    {
        Rect result = Rect.zero;
        
        result = _positiveDeuceServeInbounds;
        
        if(courtSide == CourtSide.AdCourt)
        {
            result = _positiveAdServeInbounds;
        }
        
        return result;
    }
    
    private Rect GetNegativeServiceInboundsRect(CourtSide courtSide)
    {
        Rect result = Rect.zero;
        
        result = _negativeDeuceServeInbounds;
        
        if(courtSide == CourtSide.AdCourt)
        {
            result = _negativeAdServeInbounds;
        }
        
        return result;
    }
    
}
