/// <summary>
/// Entity that can hold, test for and remove a StrokeContactComponent.
/// </summary>
public interface IStrokeContactEntity {

    StrokeContactComponent strokeContact { get; }
    bool hasStrokeContact { get; }

    void RemoveStrokeContact();
}
