/*
 * Builds a deferred action that gathers cheat settings from the runtime configurator and sends
 * them to the gameplay client for one match.
 */
using System;

public class GameplayCheatsApplier
{
    private IRuntimeConfigurator _runtimeConfigurator;

    public GameplayCheatsApplier(IRuntimeConfigurator runtimeConfigurator)
    {
        _runtimeConfigurator = runtimeConfigurator;
    }

    public Action ApplyCheats(string accessToken, string matchId, IGameplayClient client)
    {
        // The configurator is read when the returned action runs, not when ApplyCheats is called,
        // so settings changed in between are picked up.
        return () =>
        {
            var message = new GameplayFeaturesCheatMessage();
            message.AccessToken = accessToken;
            message.MatchId = matchId;
            message.PowerDump = _runtimeConfigurator.MultiplyBallPowerWithScore();
            message.RawPlayerDeck = _runtimeConfigurator.RawPlayerDeck();
            message.HandicappedReach = _runtimeConfigurator.HandicappedReach();

            // Nothing is sent unless the message reports a valid cheat.
            if (message.HasValidCheat())
            {
                client.SendGameplayFeaturesCheatMessage(message);
            }
        };
    }
}
