/// <summary>
/// Entity contracts for throw and strike-timing inputs, each with Add, Replace and Remove plus a
/// has-check, and a valid-trajectory flag.
/// </summary>
public interface IThrowInputEntity
{
    ThrowInputComponent throwInput { get; }
    bool hasThrowInput { get; }

    void AddThrowInput(int newSimulationTick, int newOwnerId);
    void ReplaceThrowInput(int newSimulationTick, int newOwnerId);
    void RemoveThrowInput();
}

/// <summary>
/// Like the throw input, but it also carries a float value alongside tick and owner.
/// </summary>
public interface ITimeToOpponentStrikeInputEntity
{
    TimeToOpponentStrikeInputComponent timeToOpponentStrikeInput { get; }
    bool hasTimeToOpponentStrikeInput { get; }

    void AddTimeToOpponentStrikeInput(int newSimulationTick, int newOwnerId, float newValue);
    void ReplaceTimeToOpponentStrikeInput(int newSimulationTick, int newOwnerId, float newValue);
    void RemoveTimeToOpponentStrikeInput();
}

/// <summary>
/// A plain settable flag instead of a component with Add and Remove.
/// </summary>
public interface IValidTrajectoryEntity
{
    bool isValidTrajectory { get; set; }
}
