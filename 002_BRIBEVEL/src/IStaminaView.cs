/// <summary>
/// Sets home and away stamina values and marks either side as low.
/// </summary>
public interface IStaminaView
{
    void SetHomeStamina(float homeStamina);
    void SetAwayStamina(float awayStamina);
    void SetHomeStaminaLow();
    void SetAwayStaminaLow();
}
