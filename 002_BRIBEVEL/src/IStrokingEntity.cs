/// <summary>
/// Entity that can hold, test for and remove a StrokingComponent.
/// </summary>
public interface IStrokingEntity {

    StrokingComponent stroking { get; }
    bool hasStroking { get; }

    void RemoveStroking();
}
