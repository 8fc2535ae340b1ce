/// <summary>
/// Entity that can hold, test for and remove a LetReceptionComponent.
/// </summary>
public interface ILetReceptionEntity {

    LetReceptionComponent letReception { get; }
    bool hasLetReception { get; }

    void RemoveLetReception();
}
