using Entitas;

/// <summary>
/// Write the given history for this input.
/// </summary>
public class ServerInputHistoryWriterSystem : IExecuteSystem
{
    private HistoryContext _historyContext;
    private IGroup<HistoryEntity> _inputGroup;

    #region Lifecycle

    /// <summary>
    /// The constructor is private, so only code inside this class can create an instance.
    /// </summary>
    private ServerInputHistoryWriterSystem(HistoryContext historyContext)
    {
        _historyContext = historyContext;
    }

    #endregion
    #region IExecuteSystem

    public void Execute()
    {
    }

    #endregion
}
