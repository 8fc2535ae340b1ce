/// <summary>
/// Entity whose SpeedComponent, built from one float, can be added, replaced or removed.
/// </summary>
public interface ISpeedEntity {

    SpeedComponent speed { get; }
    bool hasSpeed { get; }

    void AddSpeed(float newValue);
    void ReplaceSpeed(float newValue);
    void RemoveSpeed();
}
