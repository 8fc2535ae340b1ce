/*
 * GameState-context flag component without fields.
 */
using Entitas;

[GameState]
public class StartGameComponent : IComponent
{
}
