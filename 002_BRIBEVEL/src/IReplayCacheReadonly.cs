/// <summary>
/// Read-only replay cache that looks up Replay objects by url.
/// </summary>
public interface IReplayCacheReadonly
{
    bool HasReplay(string url);
    Replay GetReplay(string url);
}
