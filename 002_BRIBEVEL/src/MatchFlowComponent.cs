/*
 * Declares the match-flow components. Most are data-less flags; the rest are small holders for the
 * winner, forfeit ids, the scoring team, the rally count, serve retries and the rules. Every
 * component here is in the GameState context except LandInbounds and LockedMovement.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using System.Collections.Generic;

[GameState]
public class ClearedComponent : IComponent {}

[GameState]
public class EndGameComponent : IComponent {
	public Team Winner;
}

[GameState]
public class FaultComponent : IComponent {}

[GameState]
public class ForfeitComponent : IComponent {
	/// <summary>
	/// A list of int ids; it stays null until something assigns it.
	/// </summary>
	public List<int> publicId;
}

[GameState]
public class GameStateComponent : IComponent {}

[GameState]
public class IntermissionComponent : IComponent {}

/// <summary>
/// In the Game context with the History and Timeout tags, unlike the GameState flags around it.
/// </summary>
[Game, History, Timeout]
public class LandInboundsComponent : IComponent {}

[GameState]
public class LetComponent : IComponent {}

[Game, History]
public class LockedMovementComponent : IComponent {} // Movement lock       

[GameState]
public class MatchEndPacketSentComponent : IComponent {}

[GameState]
public class OfficialReviewComponent : IComponent {}

[GameState]
public class OnboardFullMatchComponent : IComponent {}

[GameState]
public class OnboardShortMatchComponent : IComponent {}

[GameState]
public class PointComponent : IComponent {
	public Team ScoringTeam;
}

[GameState]
public class RallyCounterComponent : IComponent {
	public int Rally;
}

[GameState]
public class ReplayComponent : IComponent {}

[GameState]
public class RetryServeComponent : IComponent {
	/// <summary>
	/// Attempt count and let flag kept together for a retried serve.
	/// </summary>
	public int TimesTried;
	public bool IsLet;
}

[GameState]
public class RulesComponent : IComponent {
	public Rules Rules;
}
