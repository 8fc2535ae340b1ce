/*
 * Pushes stamina ratios to every stamina view each frame. The local player's ratio goes in as the
 * home value and that of any other stamina entity as the away value. A low-stamina mark is also
 * set when that entity has a movement handicap.
 */
using Entitas;
using UnityEngine;

public class StaminaVisualSystem : IExecuteSystem
{
    readonly IGroup<GameEntity> _playerGroup;
    readonly IGroup<GameEntity> _opponentGroup;
    readonly IGroup<GameEntity> _staminaVisualGroup;

    public StaminaVisualSystem (GameContext gameContext)
    {
        _playerGroup = gameContext.GetGroup (GameMatcher.AllOf (GameMatcher.LocalPlayer, GameMatcher.Stamina));
        _opponentGroup = gameContext.GetGroup (GameMatcher.AllOf(GameMatcher.Stamina)
            .NoneOf (GameMatcher.LocalPlayer));
        _staminaVisualGroup = gameContext.GetGroup (GameMatcher.StaminaVisual);
    }

    public void Execute ()
    {
        foreach (GameEntity playerEntity in _playerGroup.GetEntities ())
        {
            foreach (GameEntity staminaEntity in _staminaVisualGroup.GetEntities ())
            {
                // The ratio divides CurrentValue by MaxValue; the low mark is only ever set here,
                // never cleared.
                staminaEntity.staminaVisual.View.SetHomeStamina (playerEntity.stamina.CurrentValue / playerEntity.stamina.MaxValue);
                if (playerEntity.hasMovementHandicap)
                    staminaEntity.staminaVisual.View.SetHomeStaminaLow();
            }
        }

        // Every stamina entity that is not the local player writes the away value, so with several
        // opponents each one overwrites the last and the final one iterated is shown.
        foreach (GameEntity playerEntity in _opponentGroup.GetEntities ())
        {
            foreach (GameEntity staminaEntity in _staminaVisualGroup.GetEntities ())
            {
                staminaEntity.staminaVisual.View.SetAwayStamina (playerEntity.stamina.CurrentValue / playerEntity.stamina.MaxValue);
                if (playerEntity.hasMovementHandicap)
                    staminaEntity.staminaVisual.View.SetAwayStaminaLow();
            }
        }
    }
}
