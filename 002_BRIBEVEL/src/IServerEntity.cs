/// <summary>
/// Entity whose ServerComponent, built from a times-tried count, can be added, replaced or removed.
/// </summary>
public interface IServerEntity {

    ServerComponent server { get; }
    bool hasServer { get; }

    void AddServer(int newTimesTried);
    void ReplaceServer(int newTimesTried);
    void RemoveServer();
}
