/// <summary>
/// GameState-context flag component that holds no data.
/// </summary>
[GameState]
public class ThrowMissedComponent : Entitas.IComponent
{
}
