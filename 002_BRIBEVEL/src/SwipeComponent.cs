/*
 * Game-context holder for a SwipeBuffer reference.
 */
using Entitas;

[Game]
public class SwipeComponent : IComponent
{
    public SwipeBuffer Buffer;
}
