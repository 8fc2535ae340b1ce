/// <summary>
/// Holds every Game entity and adds shortcuts for four components kept on at most one entity:
/// BallGlowVisual, BallHitVisual, the GlobalClock marker and TimeScale. Each shortcut finds its
/// entity through a group query and creates one when asked to set or replace. Removal destroys the
/// whole entity. The constructor wires in the component count, names and types from
/// GameComponentsLookup.
/// </summary>
public sealed class GameContext : Entitas.Context<GameEntity> {

    /// <summary>
    /// GetSingleEntity returns null when no entity has the component, which the has and Replace
    /// members rely on. Entitas throws if two or more entities carry it, so the component should
    /// only be added with that one-entity limit kept.
    /// </summary>
    public GameEntity ballGlowVisualEntity { get { return GetGroup(GameMatcher.BallGlowVisual).GetSingleEntity(); } }
    /// <summary>
    /// Dereferences the entity directly, so reading this while no entity exists throws a
    /// NullReferenceException; check hasBallGlowVisual first.
    /// </summary>
    public BallGlowVisualComponent ballGlowVisual { get { return ballGlowVisualEntity.ballGlowVisual; } }
    public bool hasBallGlowVisual { get { return ballGlowVisualEntity != null; } }

    public GameEntity SetBallGlowVisual(BallGlowVisual newVisual) {
        if (hasBallGlowVisual) {
            throw new Entitas.EntitasException("Could not set BallGlowVisual!\n" + this + " already has an entity with BallGlowVisualComponent!",
                "You should check if the context already has a ballGlowVisualEntity before setting it or use context.ReplaceBallGlowVisual().");
        }
        var entity = CreateEntity();
        entity.AddBallGlowVisual(newVisual);
        return entity;
    }

    /// <summary>
    /// Creates the entity through SetBallGlowVisual when none exists and otherwise replaces the
    /// component on the existing entity, so this path cannot reach the exception Set throws.
    /// </summary>
    public void ReplaceBallGlowVisual(BallGlowVisual newVisual) {
        var entity = ballGlowVisualEntity;
        if (entity == null) {
            entity = SetBallGlowVisual(newVisual);
        } else {
            entity.ReplaceBallGlowVisual(newVisual);
        }
    }

    public void RemoveBallGlowVisual() {
        // Destroys the entire entity, not just the component, so any other components on it go
        // too. With no entity present this throws a NullReferenceException.
        ballGlowVisualEntity.Destroy();
    }

    public GameEntity ballHitVisualEntity { get { return GetGroup(GameMatcher.BallHitVisual).GetSingleEntity(); } }
    public BallHitVisualComponent ballHitVisual { get { return ballHitVisualEntity.ballHitVisual; } }
    public bool hasBallHitVisual { get { return ballHitVisualEntity != null; } }

    public GameEntity SetBallHitVisual(BallHitSplashVisual newVisual) {
        if (hasBallHitVisual) {
            throw new Entitas.EntitasException("Could not set BallHitVisual!\n" + this + " already has an entity with BallHitVisualComponent!",
                "You should check if the context already has a ballHitVisualEntity before setting it or use context.ReplaceBallHitVisual().");
        }
        var entity = CreateEntity();
        entity.AddBallHitVisual(newVisual);
        return entity;
    }

    public void ReplaceBallHitVisual(BallHitSplashVisual newVisual) {
        var entity = ballHitVisualEntity;
        if (entity == null) {
            entity = SetBallHitVisual(newVisual);
        } else {
            entity.ReplaceBallHitVisual(newVisual);
        }
    }

    public void RemoveBallHitVisual() {
        ballHitVisualEntity.Destroy();
    }

    public GameEntity globalClockEntity { get { return GetGroup(GameMatcher.GlobalClock).GetSingleEntity(); } }

    /// <summary>
    /// Singleton entity with GlobalClockComponent, which has no data.
    /// Getting: returns true if GlobalClockComponent is present in the single entity.
    /// Setting: will add or remove GlobalClockComponent if required.
    /// </summary>
    public bool isGlobalClock {
        get { return globalClockEntity != null; }
        set {
            var entity = globalClockEntity;
            // Acts only when the requested value differs from the current state: true with no
            // entity creates one, and false with an entity destroys it. Setting true while one
            // exists, or false while none does, changes nothing.
            if (value != (entity != null)) {
                if (value) {
                    CreateEntity().isGlobalClock = true;
                } else {
                    entity.Destroy();
                }
            }
        }
    }

    public GameEntity timeScaleEntity { get { return GetGroup(GameMatcher.TimeScale).GetSingleEntity(); } }
    public TimeScaleComponent timeScale { get { return timeScaleEntity.timeScale; } }
    public bool hasTimeScale { get { return timeScaleEntity != null; } }

    public GameEntity SetTimeScale(float newFactor) {
        if (hasTimeScale) {
            throw new Entitas.EntitasException("Could not set TimeScale!\n" + this + " already has an entity with TimeScaleComponent!",
                "You should check if the context already has a timeScaleEntity before setting it or use context.ReplaceTimeScale().");
        }
        var entity = CreateEntity();
        entity.AddTimeScale(newFactor);
        return entity;
    }

    public void ReplaceTimeScale(float newFactor) {
        var entity = timeScaleEntity;
        if (entity == null) {
            entity = SetTimeScale(newFactor);
        } else {
            entity.ReplaceTimeScale(newFactor);
        }
    }

    public void RemoveTimeScale() {
        timeScaleEntity.Destroy();
    }

    /// <summary>
    /// Passes 0 as the first creation index and builds each entity's reference counter with
    /// SafeAERC, the Entitas counter that tracks which owners retain an entity.
    /// </summary>
    public GameContext()
            : base(GameComponentsLookup.TotalComponents,
                0,
                new Entitas.ContextInfo(
                    "Game",
                    GameComponentsLookup.componentNames,
                    GameComponentsLookup.componentTypes
                ),
                (entity) => new Entitas.SafeAERC(entity)
        ) {
    }
}
