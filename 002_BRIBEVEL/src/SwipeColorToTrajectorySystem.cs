/*
 * Each frame, recolors the trajectory of every visible entity carrying both swipe and trajectory
 * visuals to its swipe trail's current color at half saturation.
 */
using Entitas;
using UnityEngine;

public class SwipeColorToTrajectorySystem : IExecuteSystem {
    private IGroup<GameEntity> _visibleGroup;

    public SwipeColorToTrajectorySystem(GameContext gameContext)
    {
        _visibleGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.SwipeVisual, GameMatcher.TrajectoryVisual, GameMatcher.Visible));
    }

    public void Execute()
    {
        foreach (var entity in _visibleGroup) {
            SwipeVisualComponent swipeVisualComponent = entity.swipeVisual;
            TrajectoryVisualComponent trajectoryVisualComponent = entity.trajectoryVisual;
                    
            var swipeColor = swipeVisualComponent.ColorTrail.GetCurrentColor();
            trajectoryVisualComponent.Visual.SetColor(ReduceColorSaturation(swipeColor));
        }
    }
    
    private Color ReduceColorSaturation(Color rgbColor)
    {
        float h, s, v;
        Color.RGBToHSV(rgbColor, out h, out s, out v);
        // Hue and value are kept. Pure red (1, 0, 0) has s = 1, which becomes 0.5 and returns (1,
        // 0.5, 0.5). HSVToRGB yields alpha 1, so the input alpha is dropped.
        s *= 0.5f;
        return Color.HSVToRGB(h,s,v);
    }
}
