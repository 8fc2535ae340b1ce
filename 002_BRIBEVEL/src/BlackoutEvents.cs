/*
 * Forwards a public call on this object to the assigned score change view's BeginScoreMotion.
 */
using UnityEngine;

public class BlackoutEvents : MonoBehaviour
{
    [SerializeField]
    private GameplayScoreChangeView _scoreChangeView;
    public void BeginScoreMotion()
    {
        _scoreChangeView.BeginScoreMotion();
    }
}
