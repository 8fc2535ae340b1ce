/*
 * Runs saved-input cleanup before the two schedulers, so inputs saved in a frame survive until the
 * next frame's cleanup.
 */
using Entitas;
using UnityEngine;

public class StrokeScheduleSystems : Feature
{
	public StrokeScheduleSystems(GameplayConfig config, Contexts contexts) : base("Stroke Schedule Systems")
	{
		Add(new SavedStrokeInputCleanupSystem(contexts.game, contexts.input));
		Add(new PerfectStrokeInputScheduleSystem(config, contexts.game, contexts.input));
		Add(new PolarGaussianStrokeScheduleSystem(config, contexts.game, contexts.input, contexts.gameState));
	}
}
