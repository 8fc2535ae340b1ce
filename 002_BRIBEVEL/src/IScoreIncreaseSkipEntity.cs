/// <summary>
/// Entity with a settable isScoreIncreaseSkip flag, read and written directly.
/// </summary>
public interface IScoreIncreaseSkipEntity {

    bool isScoreIncreaseSkip { get; set; }
}
