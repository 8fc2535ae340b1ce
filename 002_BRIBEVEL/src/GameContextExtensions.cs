/// <summary>
/// True if any entity of that team has a server component; false otherwise.
/// </summary>
public static class GameContextExtensions {
	public static bool TeamIsServing(this GameContext context, Team team) {
		bool teamIsServing = false;
		foreach (GameEntity entity in context.GetEntitiesWithTeam(team)) {
			teamIsServing |= entity.hasServer;
		}
		return teamIsServing;
	}
}
