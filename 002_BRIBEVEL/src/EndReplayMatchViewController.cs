/*
 * Wraps the end-of-replay view. It passes names and images to the view and turns a per-team score
 * map into player and opponent scores. On a tap it disconnects the gameplay client, then runs the
 * exit action given to SetupActions.
 */
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;

public class EndReplayMatchViewController : ViewControllerImplementation<EndReplayMatchView>
{
    private IGameplayClient _gameplayClient;
    private SceneWireframe _wireframe;
    
    private ViewControllerFactory _viewControllerFactory;

    private ITennisAnalytics _analytics;
    
    private Team _opponentTeam;

    public EndReplayMatchViewController(
        Team opponentTeam,
        IGameplayClient gameplayClient,
        SceneWireframe wireframe,
        ViewControllerFactory viewControllerFactory,
        ITennisAnalytics analytics,
        EndReplayMatchView viewPrefab)

        : base(viewPrefab)
    {
        _gameplayClient = gameplayClient;
        _wireframe = wireframe;
        _viewControllerFactory = viewControllerFactory;

        _analytics = analytics;
        
        _opponentTeam = opponentTeam;
    }

    public void Setup(string playerName, string opponentName, Sprite playerImage, Sprite opponentImage)
    {
        cwb.Setup(playerName, opponentName, playerImage, opponentImage);
    }

    public override void Present()
    {
        cwb.Present();
    }

    public override void Dismiss()
    {
    }
    
    public void SetupResults(IDictionary<Team, int> scores)
    {
        // Traced through the swap below: with _opponentTeam = A and scores {A: 3, B: 5},
        // playerScore is 3 and opponentScore is 5. The view is then told the player has 5 and the
        // opponent 3, so it shows WINNER.
        var playerScore = scores[_opponentTeam];
        // Any team other than A maps to A. The dictionary must hold both keys, or the indexer
        // throws KeyNotFoundException.
        var opponentScore = scores[_opponentTeam == Team.A ? Team.B : Team.A];
        
        cwb.SetupResults(opponentScore, playerScore);
    }

    public void SetupActions(Action exitAction)
    {
        cwb.SetCallbacks(() =>
        {
            Exit(exitAction);
        });    
    }

    private void Exit(Action exitAction)
    {
        // Disconnect is called before exitAction runs.
        _gameplayClient.Disconnect();
        exitAction();
    }
}
