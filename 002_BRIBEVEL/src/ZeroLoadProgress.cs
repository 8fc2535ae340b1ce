/// <summary>
/// Load progress entry that stays at 0, holding any average it joins below 1.
/// </summary>
public class ZeroLoadProgress : ILoadProgress
{
    public string LoadName { get; private set; }

    public ZeroLoadProgress(string loadName)
    {
        LoadName = loadName;
    }


    public float LoadProgress()
    {
        return 0f;
    }
}
