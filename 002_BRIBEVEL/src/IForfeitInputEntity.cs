/// <summary>
/// Entity access to a forfeit input, recording the simulation tick and the forfeiting owner id.
/// </summary>
public interface IForfeitInputEntity {
	ForfeitInputComponent forfeitInput { get; }
	bool hasForfeitInput { get; }

	void AddForfeitInput(int newSimulationTick, int newOwnerId);
	void ReplaceForfeitInput(int newSimulationTick, int newOwnerId);
	void RemoveForfeitInput();
}
