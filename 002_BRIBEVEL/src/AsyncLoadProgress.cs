/// <summary>
/// Reports the progress of one named load by asking the AsyncLoader for that name's group, which
/// reads 1 once the group finishes and is unregistered.
/// </summary>
public class AsyncLoadProgress : ILoadProgress
{
    private string _asyncTaskName;
    private AsyncLoader _asyncLoader;

    public string LoadName
    {
        get
        {
            return _asyncTaskName;
        }
    }

    public AsyncLoadProgress(string asyncTaskName, AsyncLoader asyncLoader)
    {
        _asyncTaskName = asyncTaskName;
        _asyncLoader = asyncLoader;
    }

    public float LoadProgress()
    {
        return _asyncLoader.AsyncGroupLoadProgress(_asyncTaskName);
    }
}
