/*
 * Input-context flag component with no fields.
 */
using Entitas;

[Input]
public class WaitingComponent : IComponent
{
}
