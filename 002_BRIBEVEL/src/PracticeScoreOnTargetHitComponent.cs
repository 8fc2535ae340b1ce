/*
 * Game-context flag component that carries no data.
 */
using Entitas;

[Game]
public class PracticeScoreOnTargetHitComponent : IComponent
{
}
