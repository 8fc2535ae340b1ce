/*
 * Field-less flag component with no context attribute.
 */
using Entitas;
using UnityEngine;

public class ValidMoveVisualComponent : IComponent
{
}
