/*
 * Drives the loading screen. At construction it loads five localized loading messages, gives the
 * view a zero progress source until SetupLoadProgress supplies a real one, and starts a coroutine
 * that rotates the message every three seconds from a random start. Present and Dismiss do
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UI;
using UnityEngine;

// The loading view controller. It displays the loading screen in the managed main menu canvas.
public class LoadingViewController : SceneViewControllerImplementation<LoadingView>, ILoadingViewController
{
    private IList<string> _loadingMessages;

    public LoadingViewController(CoroutineWrapper coroutineWrapper, LoadingView viewPrefab) : base(viewPrefab)
    {
        _loadingMessages = CreateMockLoadMessages();

        _view.SetupLoadProgress(new ZeroLoadProgress(string.Empty));

        coroutineWrapper.StartCoroutine(ChangeLoadingMessage(this));
    }

    public void SetupLoadProgress(ILoadProgress loadProgress)
    {
        _view.SetupLoadProgress(loadProgress);
    }

    public override void Present()
    {
    }

    public override void Dismiss()
    {
    }

    private IEnumerator ChangeLoadingMessage(LoadingViewController vc)
    {
        // Random.Range with int arguments excludes the upper bound, so the start is 0–4, which
        // matches the five messages.
        int index = UnityEngine.Random.Range(0, 5);
        // The loop ends once the view object is destroyed, because Unity's bool test on a
        // destroyed object is false.
        while (vc != null && _view)
        {
            _view.SetupLoadingMessage(_loadingMessages[index]);
            // The index wraps around, so after index 4 comes index 0.
            index = (index + 1) % _loadingMessages.Count;
            yield return new WaitForSeconds(3f);
        }
    }

    private IList<string> CreateMockLoadMessages()
    {
        var ret = new List<string>(5);
        for (int i = 1; i <= 5; ++i)
        {
            ret.Add(BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString(string.Format("loading_message_{0}", i)));
        }
        return ret;
    }
}
