/// <summary>
/// Entity access to a fixed timer component that counts ticks.
/// </summary>
public interface IFixedTimerEntity {
	FixedTimerComponent fixedTimer { get; }
	bool hasFixedTimer { get; }

	void AddFixedTimer(int newTicks);
	void ReplaceFixedTimer(int newTicks);
	void RemoveFixedTimer();
}
