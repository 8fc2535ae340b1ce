/// <summary>
/// Entity whose ReceiveBallInputComponent, built from a simulation tick and an owner id, can be
/// added, replaced or removed.
/// </summary>
public interface IReceiveBallInputEntity {

    ReceiveBallInputComponent receiveBallInput { get; }
    bool hasReceiveBallInput { get; }

    void AddReceiveBallInput(int newSimulationTick, int newOwnerId);
    void ReplaceReceiveBallInput(int newSimulationTick, int newOwnerId);
    void RemoveReceiveBallInput();
}
