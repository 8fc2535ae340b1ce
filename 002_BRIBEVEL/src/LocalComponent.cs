/*
 * Flag component in the Game context that holds no data.
 */
using Entitas;

[Game]
public class LocalComponent : IComponent
{
}
