/// <summary>
/// Groups the player, ball and game-state resync systems under one feature, added and therefore
/// executed in that order.
/// </summary>
public class ResyncSystems : Feature
{
    public ResyncSystems(Contexts contexts) 
        : base("Server Resync Systems")
    {
        Add(new ResyncPlayerSystem(contexts.remoteState, contexts.game));
        Add(new ResyncBallSystem(contexts.remoteState, contexts.game));
        Add(new ResyncGameStateSystem(contexts.gameState, contexts.remoteState));
    }
}
