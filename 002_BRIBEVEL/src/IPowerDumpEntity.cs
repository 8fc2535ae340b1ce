/// <summary>
/// Entity with a settable isPowerDump flag, read and written directly.
/// </summary>
public interface IPowerDumpEntity {

    bool isPowerDump { get; set; }
}
