/// <summary>
/// Observable read-only cache of match bags. It reports whether a bag, or a bag other than a given
/// index, is unlocking, the closest and farthest victory and free bags, counts of available chests
/// and empty slots, and the seconds until the next unlock.
/// </summary>
public interface IMetagameBagCacheReadonly : IMetagameCacheDelegate<IMetagameBagCacheReadonly>
{
    MetagameMatchBag[] MatchBags { get; }

    bool IsAlreadyUnlocking();
    bool IsAnotherAlreadyUnlocking(int index);
    MetagameMatchBag GetUnlockingMatchBag();
    MetagameVictoryBag ClosestToOpenVictoryBag();
    MetagameVictoryBag FarthestToOpenVictoryBag();
    MetagameFreeBag ClosestToOpenFreeBag();
    MetagameFreeBag FarthestToOpenFreeBag();
    int AvailableFreeChests();
    int AvailableVictoryChests();
    int EmptyMatchBagSlots();
    bool AvailableMatchBags();
    bool OpenMatchBags();
    long SecondsToNextMatchBagUnlock();
}
