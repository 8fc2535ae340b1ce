/// <summary>
/// Entity whose OwnerComponent, built from an int id, can be added, replaced or removed.
/// </summary>
public interface IOwnerEntity {

    OwnerComponent owner { get; }
    bool hasOwner { get; }

    void AddOwner(int newId);
    void ReplaceOwner(int newId);
    void RemoveOwner();
}
