/*
 * Data-less event marker in the Game context.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

    [Game]
    public class PracticeValidEventComponent : IComponent
    {
    }
