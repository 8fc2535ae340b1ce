/// <summary>
/// Read-only tick counts for intermissions, the match-end intermission and official reviews.
/// </summary>
public interface IIntermissionParameters
{
    int IntermissionTicks { get; }
    int MatchEndIntermissionTicks { get; }
    int OfficialReviewTicks { get; }
}
