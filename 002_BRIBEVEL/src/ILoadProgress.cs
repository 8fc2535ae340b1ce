/// <summary>
/// Named source of loading progress, polled as a fraction where 1 means done.
/// </summary>
public interface ILoadProgress
{
    string LoadName { get; }
    float LoadProgress();
}
