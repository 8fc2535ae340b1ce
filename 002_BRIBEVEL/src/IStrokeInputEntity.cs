/// <summary>
/// Entity that can hold, test for and remove a StrokeInputComponent.
/// </summary>
public interface IStrokeInputEntity {

    StrokeInputComponent strokeInput { get; }
    bool hasStrokeInput { get; }

    void RemoveStrokeInput();
}
