/*
 * Records room status in a JSON object keyed by room index as text: Start sets "occupied", Finish
 * sets "ready", and GetMapState returns that same live object.
 */
using SimpleJson;

public class GameplayMatchMapState : IGameplayMatchMapState
{
    JsonObject _mapState;

    public GameplayMatchMapState()
    {
        _mapState = new JsonObject();
    }

    public void Start(int roomIndex)
    {
        _mapState[roomIndex.ToString()] = "occupied";
    }

    public void Finish(int roomIndex)
    {
        _mapState[roomIndex.ToString()] = "ready";
    }

    public SimpleJson.JsonObject GetMapState()
    {
        return _mapState;
    }
}
