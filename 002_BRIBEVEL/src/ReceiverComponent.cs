/// <summary>
/// Flag component with no data, in the Game and History contexts.
/// </summary>
[Game][History]
public class ReceiverComponent : Entitas.IComponent
{
}
