/*
 * Switches every court-lines visual between its official-review look and its gameplay look
 * whenever an entity carrying OfficialReviewVisual gains or loses Visible.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

public class CourtLinesVisualSystem: ReactiveSystem<GameEntity>
{
    readonly IGroup<GameEntity> _courtLineGroup;

    public CourtLinesVisualSystem(GameContext context) : base(context)
    {
        _courtLineGroup = context.GetGroup(GameMatcher.CourtLinesVisual);
    }

    /// <summary>
    /// If several entities trigger in one batch, each pass re-applies the look to all courts, so
    /// the last entity processed decides the result.
    /// </summary>
    protected override void Execute(List<GameEntity> entities)
    {
        foreach (var e in entities)
        {
            foreach (var court in _courtLineGroup)
            {
                if (e.isVisible)
                {
                    court.courtLinesVisual.Visual.SetOfficialReviewVisual();
                }
                else
                {
                    court.courtLinesVisual.Visual.SetGameplayVisual();
                }
            }
        }
    }
    protected override bool Filter(GameEntity entity) => entity.hasOfficialReviewVisual;

    /// <summary>
    /// AddedOrRemoved collects both showing and hiding; Execute reads isVisible to tell which one
    /// happened.
    /// </summary>
    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)=>  context.CreateCollector(GameMatcher.Visible.AddedOrRemoved());
}
