/// <summary>
/// Entity with a settable isInGame flag, read and written directly.
/// </summary>
public interface IInGameEntity {

    bool isInGame { get; set; }
}
