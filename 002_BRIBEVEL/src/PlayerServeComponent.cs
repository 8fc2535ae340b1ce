/*
 * Game-context flag component with no fields; its presence alone carries meaning.
 */
using Entitas;
using UnityEngine;

[Game]
public class PlayerServeComponent : IComponent
{

}
