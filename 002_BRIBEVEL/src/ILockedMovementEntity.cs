/// <summary>
/// Entity with a settable isLockedMovement flag, read and written directly.
/// </summary>
public interface ILockedMovementEntity
{
    bool isLockedMovement { get; set; }
}
