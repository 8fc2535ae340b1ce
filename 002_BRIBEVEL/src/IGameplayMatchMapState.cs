/*
 * Marks rooms as started or finished by index and returns the whole map as JSON.
 */
using SimpleJson;

public interface IGameplayMatchMapState {
    void Start(int roomIndex);
    void Finish(int roomIndex);
    JsonObject GetMapState();
}
