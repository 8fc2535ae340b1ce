/*
 * Provides a no-op score-change view and an animated one. SetPlayerScored and SetOpponentScored
 * activate _parentGameObject, store both score strings and play the "BlueScores" or "RedScores"
 * state. The stored strings reach the four labels only when Awake or ChangeScore calls
 * UpdateScore, so the labels keep their old values until then. AnimationEnded hides the parent
 * object again.
 */
using BRIBEVEL.Modules;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class NullGameplayScoreChange : IGameplayScoreChangeView
{

	public void SetParent(Transform transform)
	{
	}

	public void SetNames(string homeName, string visitorName)
	{
	}

	public void SetPlayerScored(string homeScore, string visitorScore)
	{
	}

	public void SetOpponentScored(string homeScore, string visitorScore)
	{
	}
}

public class GameplayScoreChangeView : MonoBehaviour, IGameplayScoreChangeView {
	[SerializeField] Text _textBlueScore;
	[SerializeField] Text _textRedScore;
	[SerializeField] Text _textBlueName;
	[SerializeField] Text _textRedName;
	[SerializeField] Text _textBlueScoreGlow;
	[SerializeField] Text _textRedScoreGlow;

	[SerializeField] AnimationClip _animationBlueScore;
	[SerializeField] AnimationClip _animationRedScore;
	[SerializeField] Animator _animator;

	[SerializeField] GameObject _parentGameObject;

	/// <summary>
	/// These start at "0", so Awake shows 0 and 0 before any score arrives.
	/// </summary>
	string _myScore = "0";
	string _opponentScore = "0";

	void Awake()
	{
		UpdateScore();
	}

	void Start()
	{
		// An override controller replaces the clips named "BlueScores" and "RedScores" in the
		// animator's controller with the two serialized clips, without editing the shared
		// controller asset.
		AnimatorOverrideController overrideController = new AnimatorOverrideController(_animator.runtimeAnimatorController);
		overrideController["BlueScores"] = _animationBlueScore;
		overrideController["RedScores"] = _animationRedScore;
		_animator.runtimeAnimatorController = overrideController;
	}

	void UpdateScore()
	{
		_textBlueScore.text = _myScore;
		_textRedScore.text = _opponentScore;
		_textBlueScoreGlow.text = _myScore;
		_textRedScoreGlow.text = _opponentScore;
	}

	public void ChangeScore()
	{
		UpdateScore();
	}

	public void BeginScoreMotion()
	{

	}

	public void AnimationEnded()
	{
		_parentGameObject.SetActive(false);
	}

	void SetScore(string myScore, string opponentScore)
	{
		// Reactivated here because AnimationEnded turns this object off after each animation.
		_parentGameObject.SetActive(true);

		_myScore = myScore;
		_opponentScore = opponentScore;
	}

	public void SetPlayerScored(string myScore, string opponentScore)
	{
		SetScore(myScore, opponentScore);
		_animator.Play("BlueScores");
	}

	public void SetOpponentScored(string myScore, string opponentScore)
	{
		SetScore(myScore, opponentScore);
		_animator.Play("RedScores");
	}

	public void SetNames(string myName, string opponentName)
	{
		_textBlueName.text = myName;
		_textRedName.text = opponentName;
	}

	public void SetParent(Transform t)
	{
		// Moves this object's parent, not this object. Passing false keeps the parent's local
		// layout.
		transform.parent.SetParent(t, false);

		// childCount - 1 is the last index: with 5 children it is 4. UI later siblings draw over
		// earlier ones, so the panel ends up drawn on top.
		transform.parent.SetSiblingIndex(t.childCount - 1);

	}
}
