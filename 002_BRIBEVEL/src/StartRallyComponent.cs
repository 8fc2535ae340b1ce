/*
 * GameState-context component that holds only a ServerId integer.
 */
using Entitas;

[GameState]
public class StartRallyComponent : IComponent
{
    public int ServerId;
}
