/*
 * Holds a swipe's trail and its color trail.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class SwipeVisualComponent : IComponent {
    public ISwipeTrail Trail;
    public ISwipeTrailColor ColorTrail;
}
