/*
 * Relays each new emoji input to the other players. The collector picks up entities that gain an
 * emoji input, and for each one the server is asked to send it to every player ID in the game
 * context except the sender's.
 */
using System.Collections.Generic;
using Entitas;

public class EmojiSerializerSystem : ReactiveSystem<InputEntity> {
    private IGameplayMatchServer _server;
    private IGroup<InputEntity> _emojiGroup;
    private IGroup<GameEntity> _playersGroup;
    
    public EmojiSerializerSystem(IGameplayMatchServer server, InputContext inputContext, GameContext gameContext) : base(inputContext) {
        _server = server;
        _emojiGroup = inputContext.GetGroup(InputMatcher.AllOf(InputMatcher.EmojiInput));
        _playersGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Player));
    }
    
    protected override ICollector<InputEntity> GetTrigger(IContext<InputEntity> inputContext) {
        return inputContext.CreateCollector(InputMatcher
            .AllOf(InputMatcher.EmojiInput));
    }

    /// <summary>
    /// There is no extra check, so every collected entity is sent.
    /// </summary>
    protected override bool Filter(InputEntity entity) {
        return true;
    }

    protected override void Execute(List<InputEntity> entities) {
        foreach (var e in entities) {
            var emojiInput = e.emojiInput;
            var input = new EmojiInputComponent(emojiInput);
            
            //broadcast state to all players but the owner
            var recipients = new List<short>();
            // With players 1, 2 and 3 and owner 2, recipients become 1 and 3; with a single player
            // the list is empty and SendEmoji is still called.
            foreach (var player in _playersGroup.GetEntities()) {
                var playerId = player.player.Id;
                if (playerId != emojiInput.OwnerId) {
                    recipients.Add((short)playerId);
                }
            }
            
            _server.SendEmoji(input, recipients);
        }
    }
}
