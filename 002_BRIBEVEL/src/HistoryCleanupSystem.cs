/*
 * Destroys every history entity flagged Expired on each Execute. GetEntities returns an array
 * snapshot, so destroying entities inside the loop does not disturb the iteration.
 */
using Entitas;

public class HistoryCleanupSystem : IExecuteSystem
{
	readonly IGroup<HistoryEntity> _historyGroup;

	public HistoryCleanupSystem(HistoryContext historyContext)
	{
		_historyGroup = historyContext.GetGroup(HistoryMatcher.Expired);
	}

	public void Execute()
	{
		foreach (var entityHistory in _historyGroup.GetEntities())
		{
			entityHistory.Destroy();
		}
	}
}
