/*
 * Groups the stamina systems in run order, so consumption uses the stamina speed from the previous
 * tick, before it is updated.
 */
using Entitas;

public class StaminaSystems : Feature {
    public StaminaSystems(GameplayConfig config, Contexts contexts) 
        : base("Stamina Systems") {
        Add(new StaminaConsumptionSystem(config, contexts.game));
        Add(new PlayerStaminaSpeedUpdateSystem(contexts.input, contexts.game));
        Add(new TimeToOpponentStrikeClockSystem(contexts.game));
        Add(new LowStaminaEffectSystem(config, contexts.game));
    }
}
