/*
 * Combines several load progresses, keyed by LoadName, into one unweighted average.
 */
using System.Collections.Generic;

public class LoadProgressMap : ILoadProgress
{
    public string LoadName { get { return "LoadProgressMap"; } }

    private IDictionary<string, ILoadProgress> _loadings;


    /// <summary>
    /// Duplicate LoadNames make the constructor throw, because Dictionary.Add rejects repeated
    /// keys.
    /// </summary>
    public LoadProgressMap(params ILoadProgress[] loads)
    {
        _loadings = new Dictionary<string, ILoadProgress>(loads.Length);
        for (int i = 0; i < loads.Length; i++)
        {
            _loadings.Add(loads[i].LoadName, loads[i]);
        }
    }
    public void AddLoadProgress(ILoadProgress loadProgress)
    {
        // Unlike the constructor, this method replaces an existing entry with the same name.
        if (_loadings.ContainsKey(loadProgress.LoadName))
            _loadings.Remove(loadProgress.LoadName);
        _loadings.Add(loadProgress.LoadName, loadProgress);
    }

    public float LoadProgress()
    {
        float progress = 0;
        foreach (var keyValue in _loadings)
        {
            progress += keyValue.Value.LoadProgress();
        }

        // Example: entries at 1, 0 and 0.5 give 0.5. An empty map computes 0 divided by 0 and
        // returns NaN.
        return progress / _loadings.Count;
    }
}
