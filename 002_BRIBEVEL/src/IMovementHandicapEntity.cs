/// <summary>
/// Entity whose MovementHandicapComponent, built from one float, can be added, replaced or removed.
/// </summary>
public interface IMovementHandicapEntity {

    MovementHandicapComponent movementHandicap { get; }
    bool hasMovementHandicap { get; }

    void AddMovementHandicap(float newValue);
    void ReplaceMovementHandicap(float newValue);
    void RemoveMovementHandicap();
}
