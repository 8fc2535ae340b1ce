/*
 * Data-less flag component in the Game context.
 */
using Entitas;

[Game]
public class PracticeScoreOnStrongStrokeComponent : IComponent
{
}
