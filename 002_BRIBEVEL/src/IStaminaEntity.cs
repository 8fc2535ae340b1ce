/// <summary>
/// Entity whose StaminaComponent, built from max, rally and current values, can be added, replaced
/// or removed.
/// </summary>
public interface IStaminaEntity {

    StaminaComponent stamina { get; }
    bool hasStamina { get; }

    void AddStamina(float newMaxValue, float newRallyValue, float newCurrentValue);
    void ReplaceStamina(float newMaxValue, float newRallyValue, float newCurrentValue);
    void RemoveStamina();
}
