/*
 * Empty marker component in the Game context, with no data.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class CameraAnchorComponent : IComponent { }
