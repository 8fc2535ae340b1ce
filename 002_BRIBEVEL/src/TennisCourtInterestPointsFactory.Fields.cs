using UnityEngine;

public partial class TennisCourtInterestPointsFactory
{
    /// <summary>
    /// Six serialized point sets, assigned in the Inspector: for each sign, the ad serve, deuce
    /// serve and rally points.
    /// </summary>
    [SerializeField]
    private CourtInterestPoints _positiveAdServePoints;
    [SerializeField]
    private CourtInterestPoints _positiveDeuceServePoints;
    [SerializeField]
    private CourtInterestPoints _negativeAdServePoints;
    [SerializeField]
    private CourtInterestPoints _negativeDeuceServePoints;
    [SerializeField]
    private CourtInterestPoints _positiveRallyPoints;
    [SerializeField]
    private CourtInterestPoints _negativeRallyPoints;
}
