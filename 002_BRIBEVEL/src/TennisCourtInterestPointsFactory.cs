/*
 * Asset that picks a preset set of court interest points for a serve or rally situation and can
 * build a holder object from them. The getters return one of the stored point sets; the holder is
 * created, parented, then filled.
 */
using UnityEngine;

[CreateAssetMenu]
public partial class TennisCourtInterestPointsFactory : ScriptableObject
{
    public CourtInterestPoints GetServingInterestPoints(CourtSide courtSide, HalfCourtSide halfCourtSide)
    {
        // Kept only when no branch matches, e.g. an enum value outside the four combinations; the
        // branches are separate ifs, but at most one can match.
        CourtInterestPoints result = new CourtInterestPoints();
        
        if(halfCourtSide == HalfCourtSide.Positive && courtSide == CourtSide.AdCourt)
        {
            result = _positiveAdServePoints;
        }
        
        if(halfCourtSide == HalfCourtSide.Positive && courtSide == CourtSide.DeuceCourt)
        {
            result = _positiveDeuceServePoints;
        }
        
        if(halfCourtSide == HalfCourtSide.Negative && courtSide == CourtSide.AdCourt)
        {
            result = _negativeAdServePoints;
        }
        
        if(halfCourtSide == HalfCourtSide.Negative && courtSide == CourtSide.DeuceCourt)
        {
            result = _negativeDeuceServePoints;
        }
        
        return result;
    }
    
    public CourtInterestPoints GetRallyInterestPoints(HalfCourtSide halfCourtSide)
    {
        CourtInterestPoints result = new CourtInterestPoints();
        
        if(halfCourtSide == HalfCourtSide.Positive)
        {
            result = _positiveRallyPoints;
        }
        
        if(halfCourtSide == HalfCourtSide.Negative)
        {
            result = _negativeRallyPoints;
        }
        
        return result;
    }
    
    public CourtInterestPointsHolder CreateInterestPointsHolder(string name, Transform parent, CourtInterestPoints points)
    {
        CourtInterestPointsHolder result = new GameObject(name).AddComponent<CourtInterestPointsHolder>();
        // SetParent keeps world position by default, so the new object stays at the world origin
        // and its local position is adjusted; parenting happens before CreateInterestPoints runs.
        result.transform.SetParent(parent);
        result.CreateInterestPoints(points);
        return result;
    }
}
