/// <summary>
/// Groups the match's visual systems into one Entitas feature that runs them in the order added.
/// Referee and gameplay messages come first, then the short-lived message request, show and cleanup
/// steps in that sequence. Tutorial progress, scores, serve countdown, official review, court lines
/// and the serve teleport camera follow.
/// </summary>
public class RegularMatchVisualSystems : Feature
{
	public RegularMatchVisualSystems (GameplayConfig config, Contexts contexts) : base ("Regular Match Visual Systems")
	{
        Add (new RefereeMessageSystem(contexts.game));
        Add (new GameplayMessageSystem (contexts.game, contexts.gameState));
        Add (new GameplayShortLivedMessageRequestSystem(contexts.game, contexts.gameState));
        Add (new GameplayShortLivedMessageShowSystem(contexts.game));
        Add (new GameplayShortLivedMessageRequestCleanupSystem(contexts.game));
        Add (new TutorialProgressUpdateSystem (contexts.game, contexts.gameState));
        Add (new GameplayScoresSystem (contexts.game, contexts.gameState));
        Add (new ServeCountdownVisualSystem(contexts.game, contexts.gameState));
        Add (new OfficialReviewVisualSystem(config, contexts.game, contexts.gameState));
        Add (new CourtLinesVisualSystem(contexts.game));
        Add (new ServeTeleportCameraSystem(contexts.game, contexts.gameState));
	}
}
