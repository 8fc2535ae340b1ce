/*
 * Game and History component holding an initial duration and the time left.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game, History]
public class ResponseTimeComponent : IComponent {
    public float InitialDuration;
    public float TimeLeft;
}
