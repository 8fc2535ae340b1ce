/// <summary>
/// Entity that can hold, test for and remove a MoveInputComponent.
/// </summary>
public interface IMoveInputEntity {

    MoveInputComponent moveInput { get; }
    bool hasMoveInput { get; }

    void RemoveMoveInput();
}
