/// <summary>
/// Entity with a settable isStroker flag, read and written directly.
/// </summary>
public interface IStrokerEntity {

    bool isStroker { get; set; }
}
