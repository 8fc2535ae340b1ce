/*
 * Game-context flag component with no fields.
 */
using Entitas;


[Game]
public class PracticePlayerComponent : IComponent
{
}
