/*
 * Each frame, reads the assigned load progress, scales it by 100 and passes it to the loading bar.
 * A separate text label shows the current loading message.
 */
using UnityEngine;
using UnityEngine.UI;
using UI;

/// <summary>
/// Presents the loading screen. It shows a progress bar.
/// </summary>
public class LoadingView : UI.CanvasView
{
    [SerializeField]
    private LoadingBarView _loadingBar;

    [SerializeField]
    private Text _loadingMessageLabel;

    private ILoadProgress _loadProgress;

    public void SetupLoadingMessage(string message)
    {
        _loadingMessageLabel.text = message;
    }

    public void SetupLoadProgress(ILoadProgress loadProgress)
    {
        _loadProgress = loadProgress;
    }

    /// <summary>
    /// The bar keeps its start value of 0% until SetupLoadProgress has supplied a source.
    /// </summary>
    private void Update()
    {
        if (_loadProgress != null)
        {
            _loadingBar.SetPercentage(_loadProgress.LoadProgress() * 100f);
        }
    }
}
