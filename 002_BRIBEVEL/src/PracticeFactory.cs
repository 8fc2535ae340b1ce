/*
 * Builds practice scenes for one local player. The constructor creates a Team.A matchmaking
 * profile through the local match factory, wraps it with id 1 and sets P0_w to (0, 0, −12). Every
 * scene created later reuses that same profile object and the NewYorkArena name.
 */
using System;


using UI;

using UnityEngine;

public class PracticeFactory
{
    MatchFactory _matchFactory;

    PlayerGameplayProfile _profile;
    GameplayTutorialClient _tutorialClient; 

    public PracticeFactory(IMetagamePlayerCacheReadonly playerCache, IPlayerInventoryCacheReadonly inventoryCache, LocalGameplayMatchFactory gameplayMatchFactory, MatchFactory matchFactory, GameplayTutorialClient tutorialClient)
    {
        _matchFactory = matchFactory;

        _tutorialClient = tutorialClient;

        var profile = gameplayMatchFactory.CreateProfile(playerCache, inventoryCache, Team.A);
        _profile = new PlayerGameplayProfile(1, profile);   
        _profile.P0_w = new Vector3(0, 0, -12);
    }

    public SceneViewController CreatePracticeOnboard(SceneWireframe sceneWireframe, LocalMatchFactory localMatchFactory, Action exitAction)
    {
        SceneViewController scene = null;

        // Step 0 of the startup tutorial gives the points practice and step 1 the strong stroke
        // practice. Any other step leaves scene null, so callers must handle a null return.
        switch (_tutorialClient.GetTutorialStep(Tutorials.GAMEPLAY_STARTUP_TUTORIAL))
        {
            case 0:

                scene = _matchFactory.CreatePracticeOnboardForPoints("NewYorkArena", _profile, sceneWireframe, localMatchFactory, exitAction);
                break;
            case 1:

                scene = _matchFactory.CreatePracticeOnboardForStrongStroke("NewYorkArena", _profile, sceneWireframe, localMatchFactory, exitAction);
                break; 
            default: 
                break; 
    }

        return scene; 
    }
    public SceneViewController CreatePracticeTimeTrial (SceneWireframe sceneWireframe, Action exitAction)
    {
        return _matchFactory.CreatePracticeTimeTrial("NewYorkArena", _profile, sceneWireframe, exitAction ); 
    }
}
