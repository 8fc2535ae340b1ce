/// <summary>
/// Entity access to a ball reception component, which can be read or removed.
/// </summary>
public interface IBallReceptionEntity {
	BallReceptionComponent ballReception { get; }
	bool hasBallReception { get; }
	
	void RemoveBallReception();
}
