/// <summary>
/// Entity that can hold, test for and remove a PlayerComponent.
/// </summary>
public interface IPlayerEntity {

    PlayerComponent player { get; }
    bool hasPlayer { get; }

    void RemovePlayer();
}
