/// <summary>
/// Bundles the two practice hint systems; the swipe-faster hint runs before the ball-out hint.
/// </summary>
public class PracticeShortLivedMessageRequestSystems : Feature
{
    public PracticeShortLivedMessageRequestSystems(Contexts contexts)
    {
        Add(new PracticeSwipeFasterShortLivedMessageRequestSystem(contexts.game));
        Add(new PracticeBallOutShortLivedMessageRequestSystem(contexts.game, contexts.gameState));
    }
}
