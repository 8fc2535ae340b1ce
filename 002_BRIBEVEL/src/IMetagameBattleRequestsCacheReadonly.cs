/*
 * Observable cache that returns pending battle requests as a list.
 */
using System.Collections.Generic;

public interface IMetagameBattleRequestsCacheReadonly : IMetagameCacheDelegate<IMetagameBattleRequestsCacheReadonly>
{
    List<BattleRequestInfo> GetRequests();
}
