/// <summary>
/// Entity with a settable isStroked flag, read and written directly.
/// </summary>
public interface IStrokedEntity {

    bool isStroked { get; set; }
}
