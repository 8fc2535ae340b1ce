/// <summary>
/// Entity access to a clock component that stores a tick count.
/// </summary>
public interface IClockEntity {
	ClockComponent clock { get; }
	bool hasClock { get; }

	void AddClock(int newTick);
	void ReplaceClock(int newTick);
	void RemoveClock();
}
