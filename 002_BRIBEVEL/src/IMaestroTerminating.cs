/// <summary>
/// Exposes only a read-only Terminating flag for callers to check.
/// </summary>
public interface IMaestroTerminating
{
    bool Terminating { get; }
}
