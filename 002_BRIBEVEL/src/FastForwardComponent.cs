/*
 * Game component holding an integer tick count.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

    [Game]
    public class FastForwardComponent : IComponent
    {
        public int Ticks;
    }
