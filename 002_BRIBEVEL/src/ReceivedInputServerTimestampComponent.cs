/*
 * Game-context record of a single ServerTick integer.
 */
using Entitas;

[Game]
public class ReceivedInputServerTimestampComponent : IComponent
{
    public int ServerTick;
}
