/*
 * Game-context component holding a stamina view interface, such as NullStaminaView.
 */
using Entitas;

[Game]
public class StaminaVisualComponent : IComponent
{
    public IStaminaView View;
}
