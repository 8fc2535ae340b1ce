/*
 * Shows queued modal controllers one at a time. Enqueue attaches each controller's view under this
 * canvas. DisplayNext dismisses and destroys the current controller, takes the oldest queued one,
 * hides the rest and presents it. When the queue is empty, it dismisses and destroys itself.
 */
using System.Collections.Generic;
using UI;

public class LeagueModalViewController : ViewControllerImplementation<CanvasView>
{
    private IList<ViewController> _views;
    private ViewController _currentVc;

    public LeagueModalViewController(CanvasView viewPrefab) : base(viewPrefab)
    {
        _views = new List<ViewController>();
        _currentVc = null;
    }

    public override void Present()
    {
    }

    public override void Dismiss()
    {
    }

    public void EnqueueViewController(ViewController vc)
    {
        vc.View().AddAsSubview(_view);
        _views.Add(vc);
    }

    /// <summary>
    /// Removing the current controller advances the queue. Any other controller is taken out of the
    /// queue and destroyed without a present.
    /// </summary>
    public void DequeueViewController(ViewController vc)
    {
        if (_currentVc == vc)
        {
            DisplayNext();
        }
        else
        {
            _views.Remove(vc);
            vc.Destroy();
        }
    }

    public void DisplayNext()
    {
        if (_views.Count > 0)
        {
            if (_currentVc != null)
            {
                DismissViewController(_currentVc);
                _currentVc.Destroy();
            }
            // Takes from the front, so controllers appear in the order they were enqueued.
            _currentVc = _views[0];
            _views.RemoveAt(0);
            DeactivateOthers();
            PresentViewController(_currentVc);
        }
        else
        {
            // Runs when nothing is queued, including when the last current controller is dequeued,
            // and closes the whole modal.
            DismissViewController();
            Destroy();
        }
    }

    private void DeactivateOthers()
    {
        for (var i = 0; i < _views.Count; i++)
        {
            _views[i].View().gameObject.SetActive(false);
        }
    }
}
