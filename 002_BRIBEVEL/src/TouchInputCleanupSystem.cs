/*
 * Destroys every input entity carrying any touch phase component. It works from a snapshot because
 * destroying an entity removes it from the group during the loop.
 */
using Entitas;
using UnityEngine;

public class TouchInputCleanupSystem : IExecuteSystem
{
	private IGroup<InputEntity> _touchGroup;

	public TouchInputCleanupSystem(InputContext context)
	{
		_touchGroup = context.GetGroup(
			InputMatcher.AnyOf(
				InputMatcher.TouchBegan, 
				InputMatcher.TouchHold, 
				InputMatcher.TouchMoved, 
				InputMatcher.TouchEnded));
	}

	public void Execute()
	{
		foreach (var entity in _touchGroup.GetEntities())
		{
			entity.Destroy();
		}
	}
}
