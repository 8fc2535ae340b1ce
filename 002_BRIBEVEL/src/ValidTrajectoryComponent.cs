/*
 * Flag component in the Game, Timeout and History contexts.
 */
using Entitas;

[Game][Timeout][History]
public class ValidTrajectoryComponent : IComponent
{
}
