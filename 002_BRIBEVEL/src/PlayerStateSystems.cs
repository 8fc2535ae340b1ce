/*
 * Runs the serve-throw system and then the role-change system as one feature.
 */
#pragma warning disable 0618

public class PlayerStateSystems : Feature {
    
    public PlayerStateSystems(Contexts contexts) : base("Player State Flow Systems") {
        Add(new ServeThrowSystem(contexts.game, contexts.input));
        Add(new RolesChangeSystem(contexts.game, contexts.input));
    }
}
