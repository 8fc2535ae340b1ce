/// <summary>
/// Entity with a settable isJogging flag, read and written directly.
/// </summary>
public interface IJoggingEntity {

    bool isJogging { get; set; }
}
