/// <summary>
/// Observable cache holding a one-time match-end offer that can be added, read, checked for
/// validity or reset.
/// </summary>
public interface IMetagameOneTimeOfferCacheReadonly : IMetagameCacheDelegate<IMetagameOneTimeOfferCacheReadonly>
{
    void ResetOffer();
    void AddOneTimeOffer(MatchEndOfferMessage data);
    MatchEndOfferMessage GetOffer();
    bool HasValidOffer();
}
