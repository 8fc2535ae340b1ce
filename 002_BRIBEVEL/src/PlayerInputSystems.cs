/*
 * Builds the player input pipeline as one feature, executed in the order added. Raw touch entities
 * are created first so swipe capture and aiming see them. The input creators follow, and the move
 * input sanitizer comes last so it clamps move inputs created earlier in the same frame.
 */
using Entitas;
using UnityEngine;

public class PlayerInputSystems : Feature
{
    public PlayerInputSystems(GestureRecognizer gestureRecognizer, GameplayConfig config, Contexts contexts) : base("Player Input Systems")
    {
        Add(new InputHandlerSystem(contexts.input, gestureRecognizer, new TouchInputCleanupSystem(contexts.input)));
        Add(new SwipeCaptureSystem(contexts.game, contexts.input));
        Add(new AimSystems(config, contexts));
        Add(new StrokePowerDumpSystem(config.Parameters, contexts.game, contexts.gameState));
        Add(new StrokeInputTimeoutCreateSystem(config, contexts.game));
        Add(new StrokeScheduleSystems(config, contexts));
        Add(new PlayerInputCreateSystems(config, contexts));
        Add(new PlayerMoveInputSanitizerSystem(contexts.game, contexts.gameState, contexts.input));
    }
}
