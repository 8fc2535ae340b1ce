/// <summary>
/// Entity access to a ball component holding an id, a parametric time and an in-flight radius.
/// </summary>
public interface IBallEntity {
	BallComponent ball { get; }
	bool hasBall { get; }

	void AddBall(int newId, float newParametricTime, float newRadiusInFlight);
	void ReplaceBall(int newId, float newParametricTime, float newRadiusInFlight);
	void RemoveBall();
}
