/*
 * Each execute sets every ball entity's local flag when its owner id equals a local player's id
 * and clears it otherwise, so the flag follows whether the local player owns that ball.
 */
using UnityEngine;
using Pitaya.OfflineModels;
using Pitaya.Models;
using Entitas;

public class BallOwnershipSystem : IExecuteSystem
{
    readonly GameContext _context;

    readonly IGroup<GameEntity> _ballGroup;

    readonly IGroup<GameEntity> _localPlayerGroup;

    public BallOwnershipSystem(GameContext context)
    {
        _context = context;
        _ballGroup = context.GetGroup(
            GameMatcher.Ball);

        _localPlayerGroup = context.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.Player,
                GameMatcher.Local));
    }

    public void Execute()
    {
        foreach (var ourPlayerEntity in _localPlayerGroup)
        {
            foreach (var e in _ballGroup)
            {
                // A ball with no owner counts as not local. With several local players each pass
                // overwrites the flag, so the last one iterated decides it; with none, the flags
                // keep their old values.
                if (e.hasOwner && e.owner.Id == ourPlayerEntity.player.Id)
                {
                    e.isLocal = true;
                }
                else
                {
                    e.isLocal = false;
                }
            }
        }
    }
}
