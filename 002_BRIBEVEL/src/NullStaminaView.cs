/// <summary>
/// A stamina view whose four methods do nothing, for places that need an IStaminaView without any
/// display.
/// </summary>
public class NullStaminaView : IStaminaView
{
	public void SetHomeStamina (float homeStamina){}

  	public void SetAwayStamina (float awayStamina){}

    public void SetHomeStaminaLow () {}
    public void SetAwayStaminaLow () {}
}
