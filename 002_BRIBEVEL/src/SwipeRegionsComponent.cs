/*
 * Declares data-less marker components for the Game context; only RandomPolarInputTypeComponent
 * carries fields. ExpiredComponent is also in GameState and is tagged Timeout and History.
 * ScoreIncreaseSkipComponent is also in GameState. GlobalClockComponent is Unique, so at most one
 * entity can hold it.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class BlockedComponent : IComponent { }
[Game]
public class SwipeRegionsComponent : IComponent { }
[Game]
public class SwipeTimeComponent : IComponent { }
[Game]
public class EnabledComponent : IComponent { }
[Game, GameState, Timeout, History]
public class ExpiredComponent : IComponent { }
[Game]
public class FixedLateDestroyComponent : IComponent { }
[Game, Unique]
public class GlobalClockComponent : IComponent { }
[Game]
public class InvisibleComponent : IComponent { }
[Game]
public class LateDestroyComponent : IComponent { }
[Game]
public class RetryServeIndefinetelyComponent : IComponent { }
[Game]
public class ScheduledComponent : IComponent { }
[Game, GameState]
public class ScoreIncreaseSkipComponent : IComponent { }
[Game]
public class ShowingComponent : IComponent { }

[Game]
public class ShowTrajectoryDuringSwipeComponent : IComponent { }
/// <summary>
/// The only component here with fields: a debug toggle, plus values named Rand, C, radial error and
/// the signed angle from the forward direction.
/// </summary>
[Game]
public class RandomPolarInputTypeComponent : IComponent {
    public bool ShowDebug;
    public float Rand;
    public float C;
    public float RadialError;
    public float SignedAngleFromForwardDirection;
}
[Game]
public class RandomPolarIntersectionErrorComponent : IComponent { }
[Game]
public class TouchFeedbackComponent : IComponent { }
[Game]
public class VisibleComponent : IComponent { }
