/*
 * Loading scene controller handed an ILoadProgress to follow.
 */
using UI;

public interface ILoadingViewController : ISceneViewController
{
    void SetupLoadProgress(ILoadProgress loadProgress);
}
