/*
 * Sends ball state to a single client when a resync is requested. Each entity that carries both a
 * ball remote state and a resync recipient is picked up by the collector and forwarded by the
 * server to that recipient only.
 */
using System.Collections.Generic;
using Entitas;

public class BallStateSerializerSystem : ReactiveSystem<RemoteStateEntity> {
    private IGameplayMatchServer _server;
    
    public BallStateSerializerSystem(IGameplayMatchServer server, RemoteStateContext context) : base(context) {
        _server = server;
    }
    
    protected override ICollector<RemoteStateEntity> GetTrigger(IContext<RemoteStateEntity> context) {
        return context.CreateCollector(RemoteStateMatcher
            .AllOf(RemoteStateMatcher.BallRemoteState, RemoteStateMatcher.ResyncRecipient));
    }

    /// <summary>
    /// Both components are checked again because an entity can lose one between being collected and
    /// this system running.
    /// </summary>
    protected override bool Filter(RemoteStateEntity entity) {
        return entity.hasBallRemoteState &&
               entity.hasResyncRecipient;
    }

    protected override void Execute(List<RemoteStateEntity> entities) {
        foreach (var e in entities) {
            var resyncRecipient = e.resyncRecipient;
            var state = new BallRemoteStateComponent(e.ballRemoteState);
            var recipients = new List<short> {(short)resyncRecipient.RecipientId};
            _server.SendBallStateChange(state, recipients);
        }
    }
}
