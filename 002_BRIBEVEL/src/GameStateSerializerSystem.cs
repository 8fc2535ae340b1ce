/*
 * Sends game state to one client on a resync. Entities holding both a game state remote state and
 * a resync recipient are collected and forwarded by the server to that recipient alone.
 */
using System.Collections.Generic;
using Entitas;

public class GameStateSerializerSystem : ReactiveSystem<RemoteStateEntity> {
    private IGameplayMatchServer _server;
    
    public GameStateSerializerSystem(IGameplayMatchServer server, RemoteStateContext context) : base(context) {
        _server = server;
    }
    
    protected override ICollector<RemoteStateEntity> GetTrigger(IContext<RemoteStateEntity> context) {
        return context.CreateCollector(RemoteStateMatcher
            .AllOf(RemoteStateMatcher.GameStateRemoteState, RemoteStateMatcher.ResyncRecipient));
    }

    /// <summary>
    /// Accepts everything, so a collected entity must still have both components when Execute reads
    /// them.
    /// </summary>
    protected override bool Filter(RemoteStateEntity entity) {
        return true;
    }

    protected override void Execute(List<RemoteStateEntity> entities) {
        foreach (var e in entities) {
            var resyncRecipient = e.resyncRecipient;
            var state = new GameStateRemoteStateComponent(e.gameStateRemoteState);
            var recipients = new List<short> {(short)resyncRecipient.RecipientId};
            _server.SendGameStateChange(state, recipients);
        }
    }
}
