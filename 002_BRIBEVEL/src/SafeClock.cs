/*
 * Reports the time in whole seconds, counted from a supplied reference in milliseconds and
 * advanced by the system time that has passed since that reference was set.
 */
using System;

public class SafeClock
{
	private long _safeReference;
	private long _systemReference;

    public SafeClock(long safeReference)
    {
        SetSafeReference(safeReference);
    }

	public void SetSafeReference(long safeReference)
	{
		_safeReference = safeReference;
		_systemReference = MillisecondsSinceEpoch();
	}

	public long MillisecondsSinceEpoch()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
	}

	public long Now()
	{
		// For example, a reference of 1,000,000 set when the system read 1,005,000 gives 1,060,000
		// ms at system time 1,065,000, so this returns 1060.
		return ((MillisecondsSinceEpoch() - TimeOffset()) / 1000);
	}

	private long TimeOffset()
	{
		return _systemReference - _safeReference;
	}
}
