/// <summary>
/// Named load whose progress LoadProgress returns as a float.
/// </summary>
public interface ILoadProgress
{
    string LoadName { get; }
    float LoadProgress();
}
