/*
 * Game-context flag component that holds no fields.
 */
using Entitas;


[Game]
public class PracticeEndedComponent : IComponent
{
}
