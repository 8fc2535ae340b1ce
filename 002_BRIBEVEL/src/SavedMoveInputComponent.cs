/*
 * Game-context move record: tick, OwnerId with an entity index, Position and Rally.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class SavedMoveInputComponent : IComponent
{
    public int SimulationTick;
    [EntityIndex]
    public int OwnerId;
    public UnityEngine.Vector3 Position;
    public int Rally;
}
