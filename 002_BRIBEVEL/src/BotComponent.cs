/*
 * Game component with an integer Id; [EntityIndex] allows looking entities up by it.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class BotComponent : IComponent { [EntityIndex] public int Id;  }
