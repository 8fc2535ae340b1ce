/// <summary>
/// Entity that can hold, test for and remove a MovementComponent.
/// </summary>
public interface IMovementEntity {

    MovementComponent movement { get; }
    bool hasMovement { get; }

    void RemoveMovement();
}
