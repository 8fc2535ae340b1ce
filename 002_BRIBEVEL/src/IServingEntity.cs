/// <summary>
/// Entity with a settable isServing flag, read and written directly.
/// </summary>
public interface IServingEntity {

    bool isServing { get; set; }
}
