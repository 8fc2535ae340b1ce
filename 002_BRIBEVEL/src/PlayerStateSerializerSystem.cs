/*
 * Sends player state to a single client on a resync. Each entity holding a player remote state and
 * a resync recipient is collected and forwarded by the server only to that recipient.
 */
using System.Collections.Generic;
using Entitas;

public class PlayerStateSerializerSystem : ReactiveSystem<RemoteStateEntity> {
    private IGameplayMatchServer _server;
    
    public PlayerStateSerializerSystem(IGameplayMatchServer server, RemoteStateContext context) : base(context) {
        _server = server;
    }
    
    protected override ICollector<RemoteStateEntity> GetTrigger(IContext<RemoteStateEntity> context) {
        return context.CreateCollector(RemoteStateMatcher
            .AllOf(RemoteStateMatcher.PlayerRemoteState, RemoteStateMatcher.ResyncRecipient));
    }

    /// <summary>
    /// Both components are checked again because an entity may lose one after being collected.
    /// </summary>
    protected override bool Filter(RemoteStateEntity entity) {
        return entity.hasPlayerRemoteState &&
               entity.hasResyncRecipient;
    }

    protected override void Execute(List<RemoteStateEntity> entities) {
        foreach (var e in entities) {
            var resyncRecipient = e.resyncRecipient;
            var state = new PlayerRemoteStateComponent(e.playerRemoteState);
            // RecipientId is narrowed to short, so it must fit in that range.
            var recipients = new List<short> {(short)resyncRecipient.RecipientId};
            _server.SendPlayerStateChange(state, recipients);
        }
    }
}
