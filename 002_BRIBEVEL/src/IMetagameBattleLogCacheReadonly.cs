/*
 * Observable cache that returns the battle log history as a list.
 */
using System.Collections.Generic;

public interface IMetagameBattleLogCacheReadonly : IMetagameCacheDelegate<IMetagameBattleLogCacheReadonly>
{
    IList<BattleLogEntry> GetHistory();
}
