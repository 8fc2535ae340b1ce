/*
 * History-context entry that pairs an indexed Id with a Tick number.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[History]
public class HistoryComponent : IComponent
{
    [EntityIndex]
    public int Id;
    public int Tick;
}
