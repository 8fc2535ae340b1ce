/*
 * Data-less flag component that belongs to the Input context.
 */
using Entitas;

[Input]
public class ApprovedComponent : IComponent
{
}
