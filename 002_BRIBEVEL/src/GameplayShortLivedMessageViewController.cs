/*
 * Wraps a ShortLivedMessageView. The constructor reads the view's fade animation time and exposes
 * it as AnimationTime, while Setup and DestroyView forward to the view. Present and Dismiss do
 * nothing.
 */
using UI;

public class GameplayShortLivedMessageViewController : ViewControllerImplementation<ShortLivedMessageView>, IGameplayShortLivedMessageViewController
{
	private readonly float _timeToLive;


	public float AnimationTime 
	{ 
		get 
		{ 
			return _timeToLive; 
		} 
	} 

	public GameplayShortLivedMessageViewController(ShortLivedMessageView viewPrefab) : base(viewPrefab)
	{
		// The fade time is read once here, so AnimationTime keeps this value even if the view's
		// timing changes later.
		_timeToLive = _view.GetFadeAnimationTime();
	}

	public override void Present()
	{
	}

	public override void Dismiss()
	{
	}

	public void Setup(string message)
	{
		_view.Setup(message);
	}

	public void DestroyView()
	{
		_view.DestroyView();
	}
}
