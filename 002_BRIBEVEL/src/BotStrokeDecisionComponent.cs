/*
 * Empty marker component with no fields and no context attribute.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

public class BotStrokeDecisionComponent : IComponent { }
