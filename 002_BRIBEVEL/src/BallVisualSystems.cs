/*
 * Groups ball movement visuals, bounce shades and net cloth enabling into one feature, run in that
 * order.
 */
using Entitas;
using DG.Tweening;

public class BallVisualSystems : Feature
{
    public BallVisualSystems(Contexts contexts) : base("Ball Visual Systems")
    {
        Add(new BallMovementVisualSystem(contexts.game));
        Add(new BallShadeSystem(contexts.game));
        Add(new NetClothEnableSystem(contexts.game));
    }
}
