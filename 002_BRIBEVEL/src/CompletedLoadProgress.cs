/// <summary>
/// Load progress entry that always reports 1, so it counts as finished in an average.
/// </summary>
public class CompletedLoadProgress : ILoadProgress
{
    public string LoadName { get; private set; }

    public CompletedLoadProgress(string loadName)
    {
        LoadName = loadName;
    }

    public float LoadProgress()
    {
        return 1f;
    }
}
