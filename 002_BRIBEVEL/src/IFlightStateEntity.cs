/// <summary>
/// Entity access to a flight state component, which can be read or removed.
/// </summary>
public interface IFlightStateEntity {
	FlightStateComponent flightState { get; }
	bool hasFlightState { get; }

	void RemoveFlightState();
}
