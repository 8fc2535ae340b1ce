/// <summary>
/// Groups the client's reconciliation steps in the order they run: parse incoming remote state,
/// destroy expired history, fast-forward players, then fast-forward the ball.
/// </summary>
public class ClientReconciliationSystems : Feature
{
	public ClientReconciliationSystems(IGameplayClient client, GameplayConfig config, Contexts contexts) : base("Client Reconciliation Systems")
	{
		//Receive remote state and write to remoteContext
		Add(new ClientRemoteStateParserSystems(client, contexts));

		Add(new HistoryCleanupSystem(contexts.history));
		Add(new FastForwardPlayerSystem(new FastForwardPlayerSystems(config, contexts), contexts.game));
		Add(new FastForwardBallSystem(new FastForwardBallSystems(contexts), contexts.game));
	}
}
