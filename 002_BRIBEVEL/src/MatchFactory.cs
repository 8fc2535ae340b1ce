/*
 * Builds the tennis sessions the game runs: practice drills, onboarding matches, online and friend
 * matches, replays and headless server matches. Each builder creates a fresh set of match objects,
 * which hold Entitas contexts, a GameLoop component and a destruction pool of spawned GameObjects.
 * It then creates court, net and ball, runs mode-specific lambdas that add players and game state,
 * and finally constructs the loop with fixed-update and update systems. Client builders return the
 * view controller the scene wireframe presents, while server builders return a Gameplay holding
 * contexts, loop and a teardown callback. Client cleanup closures destroy the pooled objects and,
 * because CreateMatchObjects never pools it, the GameLoop object separately.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using FastTouch.Core.ServeSideRule;
using JetBrains.Annotations;
using BRIBEVEL.Modules;
using TMPro;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps only read-only collaborators; per-match state lives in the MatchObjects each call creates.
/// The one shared thing several builders mutate is _externalRequestHandler.ReplayRequestHandler,
/// which they overwrite with a NullReplayRequestHandler before building.
/// </summary>
public class MatchFactory {
    private readonly AsyncLoader _asyncLoader;
    private readonly ExternalRequestHandler _externalRequestHandler;
    private readonly ItemAssetsFactory _itemAssetsFactory;
    private readonly GameplayAssetsFactory _gameplayAssetsFactory;
    private readonly GameplayParametersFactory _gameplayParametersFactory;
    private readonly IRuntimeConfigurator _runtimeConfig;
    private readonly ITennisAnalytics _analytics;
    /// <summary>
    /// Item, tour and bag configs are read out of the config collection once in the constructor.
    /// The item config feeds PhysicsAggregator both on the server and for the raw-deck attribute
    /// override on local players.
    /// </summary>
    private readonly ItemConfigCollection _itemsConfig;
    private readonly MetagameBagsConfig _bagsConfig;
    private readonly MetagamePlayerCache _playerCache;
    private readonly IPlayerTutorialCacheReadonly _tutorialCache;
    private readonly MetagameOneTimeOfferCache _oneTimeOfferCache;
    private readonly MetagameBagCache _bagCache;
    private readonly MetagameTourConfig _tourConfig;
    private readonly TourAssetsCollection _tourAssetsCollection;
    private readonly ViewControllerFactory _viewControllerFactory;
    private readonly MetagamePlayerShopCache _shopCache;
    private readonly CoroutineWrapper _coroutineWrapper;
    private readonly Rating _rating;
    private readonly IMainHubPresentRequester _mainHubPresentRequester;
    private readonly MetagameShopClient _shopClient;
    private readonly MetagameLeaguesClient _leaguesClient;
    private readonly EmojiAssetsCollection _emojiAssetsCollection;
    private readonly EmojiAssetsFactory _emojiAssetsFactory;

    /// <summary>
    /// Only stores references. ItemsConfig, TourConfig and BagsConfig are copied out of
    /// configCollection here, so the factory keeps whatever objects those properties returned at
    /// construction time.
    /// </summary>
    public MatchFactory(AsyncLoader asyncLoader,
        ExternalRequestHandler externalRequestHandler,
        ViewControllerFactory viewControllerFactory,
        ItemAssetsFactory itemAssetsFactory,
        GameplayAssetsFactory gameplayAssetsFactory,
        GameplayParametersFactory gameplayParametersFactory,
        ITennisAnalytics analytics,
        MetagamePlayerCache playerCache,
        IPlayerTutorialCacheReadonly tutorialCache,
        MetagameOneTimeOfferCache oneTimeOfferCache,
        MetagameBagCache bagCache,
        MetagameConfigCollection configCollection,
        TourAssetsCollection tourAssetsCollection,
        IRuntimeConfigurator runtimeConfig,
        MetagamePlayerShopCache shopCache,
        CoroutineWrapper coroutineWrapper,
        Rating rating,
        IMainHubPresentRequester mainHubPresentRequester,
        MetagameShopClient shopClient,
        MetagameLeaguesClient leaguesClient,
        EmojiAssetsFactory emojiAssetsFactory,
        EmojiAssetsCollection emojiAssetsCollection) {
        _asyncLoader = asyncLoader;
        _externalRequestHandler = externalRequestHandler;
        _itemAssetsFactory = itemAssetsFactory;
        _viewControllerFactory = viewControllerFactory;
        _gameplayAssetsFactory = gameplayAssetsFactory;
        _gameplayParametersFactory = gameplayParametersFactory;
        _analytics = analytics;
        _playerCache = playerCache;
        _tutorialCache = tutorialCache;
        _oneTimeOfferCache = oneTimeOfferCache;
        _bagCache = bagCache;
        _itemsConfig = configCollection.ItemsConfig;
        _tourConfig = configCollection.TourConfig;
        _tourAssetsCollection = tourAssetsCollection;
        _runtimeConfig = runtimeConfig;
        _bagsConfig = configCollection.BagsConfig;
        _shopCache = shopCache;
        _coroutineWrapper = coroutineWrapper;
        _rating = rating;
        _mainHubPresentRequester = mainHubPresentRequester;
        _shopClient = shopClient;
        _leaguesClient = leaguesClient;
        _emojiAssetsCollection = emojiAssetsCollection;
        _emojiAssetsFactory = emojiAssetsFactory;
    }

    /// <summary>
    /// Calls Unity's deferred GameObject.Destroy on each entry, so the objects survive until the
    /// end of the current frame. The list itself is left as it is. An empty list does nothing.
    /// </summary>
    private void DestroyGameplayObjects(List<GameObject> gameObjects) {
        foreach (var go in gameObjects)
            GameObject.Destroy(go);
    }

    /// <summary>
    /// First onboarding stage: the player scores points by hitting ground targets fed by the ball
    /// machine. The returned controller can then chain into the strong-stroke stage (rebuilt in the
    /// same view) or into the short local match (handed to LocalMatchFactory).
    /// </summary>
    public SceneViewController CreatePracticeOnboardForPoints(string sceneName,
        PlayerGameplayProfile profile,
        SceneWireframe sceneWireframe,
        LocalMatchFactory localMatchFactory,
        Action exitAction) {
        // Client Setup
        var clientMatchObjects = CreateClientMatchObjects(PhysicsAttributes.TimeScaleFactor(profile.Attributes));
        var matchObjects = clientMatchObjects.MatchObjects;
        // The view controller must exist before the player does, because CreateLocalPlayer parents
        // the input UI under this controller's view.
        var gameplayVc = _viewControllerFactory.CreateGameplayOnboardViewController(
            clientMatchObjects.MatchObjects.GameLoop, sceneWireframe);
        var progressView = _viewControllerFactory.CreateGameplayTutorialProgressView();
        // The first goal of 1000 matches the PracticeScoreTarget set on the practice entity below.
        // The second goal of 4 matches the target the strong-stroke stage uses. The literal "{0}"
        // and "{1}" arguments keep placeholders in the localized labels.
        progressView.Setup(1000,
            LocalizationManager.Instance.GetLocalizedString("tutorial_progress_score_ongoing_label", "{0}",
                "{1}"),
            LocalizationManager.Instance.GetLocalizedString("tutorial_progress_score_done_label", "{0}"), 4,
            LocalizationManager.Instance.GetLocalizedString("tutorial_progress_shots_ongoing_label", "{0}",
                "{1}"),
            LocalizationManager.Instance.GetLocalizedString("tutorial_progress_shots_done_label", "{0}"));

        gameplayVc.SetViewAsChild(progressView.gameObject);
        // Onboarding never serves replays, so any previous replay handler is replaced before the
        // session starts.
        _externalRequestHandler.ReplayRequestHandler = new NullReplayRequestHandler();

        // CreatePracticeObjects calls the first lambda once rules and the ball machine entity
        // exist. It calls the second once the practice entity, ball and target-hit entity have
        // been made, and only afterwards builds the systems.
        CreatePracticeOnboardForStrokePoints(sceneName,
            (rules, machineEntity) => {
                var playerCamera = CreatePracticeCamera(matchObjects.Contexts, profile, rules,
                    matchObjects.DestructionPool);
                var playerEntity = CreatePracticePlayer(profile, playerCamera, matchObjects, gameplayVc);
                // The same override value of 90 is applied in every onboarding practice player
                // setup in this factory.
                playerEntity.AddBallScoreOverride(playerEntity.player.Id, 90);
                SetupInitialPracticeGameplayCamera(playerCamera, playerEntity,
                    machineEntity.ballMachineVisual.TopTransform, rules);
            }, (practiceEntity, ballEntity, targetHitEntity) => {
                // These ground targets come from the target-hit factory. The strong-stroke stages
                // use GroundTargetFactoryStrongStrokePractice instead.
                CreateGroundTargets(matchObjects.Contexts.game, new GroundTargetFactoryTargetHitPractice(),
                    matchObjects.DestructionPool);
                var pointsMachineScript = new BallMachineCommandsFactory(matchObjects.Contexts.game);
                pointsMachineScript.AddOnboardBaselineNonExpiringCommand();
                // The flag is set on both the ball and the target-hit entity, so neither path
                // applies the per-input multiplier during this stage.
                ballEntity.isPracticeNoPointsPerInputMultiplier = true;
                targetHitEntity.isPracticeNoPointsPerInputMultiplier = true;
                practiceEntity.isPracticeScoreOnTargetHit = true;
                practiceEntity.AddPracticeScoreTarget(1000);
                practiceEntity.AddGameplayOnboardViewController(gameplayVc);
                practiceEntity.AddGameplayShortLivedMessageFactory(gameplayVc);
                practiceEntity.AddGameplayTutorialProgressVisual(progressView);
                // When the view asks for the next stage, a new set of match objects is built into
                // the same controller and progress view through the private overload, and only
                // then is the strong-stroke flow started on the view.
                gameplayVc.SetGotoGameplayOnboardForStrongStroke(() => {
                    CreatePracticeOnboardForStrongStroke(profile, sceneWireframe, progressView, gameplayVc);
                    gameplayVc.StartOnboardForStrongStroke();
                });
                // The "loading" key pairs PresentLoadingView with DismissLoading. The loading view
                // stays up until LocalMatchFactory delivers the new controller through the
                // callback.
                gameplayVc.SetGotoPracticeOnboardPartThree(() => {
                    sceneWireframe.PresentLoadingView("loading");
                    localMatchFactory.CreateOnboardShortLocalMatch(exitAction, vc => {
                        sceneWireframe.PresentViewController(vc);
                        sceneWireframe.DismissLoading("loading");
                    });
                });
            }, sceneWireframe, gameplayVc, clientMatchObjects);

        return gameplayVc;
    }

    /// <summary>
    /// Entry point straight into the second onboarding stage. It goes through the same points
    /// wrapper as stage one, so the destroy callback and court-line entity are set up the same way,
    /// but the setup lambda targets strong strokes.
    /// </summary>
    public SceneViewController CreatePracticeOnboardForStrongStroke(string sceneName,
        PlayerGameplayProfile profile,
        SceneWireframe sceneWireframe,
        LocalMatchFactory localMatchFactory,
        Action exitAction) {
        var clientMatchObjects = CreateClientMatchObjects(PhysicsAttributes.TimeScaleFactor(profile.Attributes));
        var matchObjects = clientMatchObjects.MatchObjects;
        var gameplayVc = _viewControllerFactory.CreateGameplayOnboardViewController(
            clientMatchObjects.MatchObjects.GameLoop, sceneWireframe);
        var progressView = _viewControllerFactory.CreateGameplayTutorialProgressView();
        progressView.Setup(1000,
            LocalizationManager.Instance.GetLocalizedString("tutorial_progress_score_ongoing_label", "{0}",
                "{1}"),
            LocalizationManager.Instance.GetLocalizedString("tutorial_progress_score_done_label", "{0}"), 4,
            LocalizationManager.Instance.GetLocalizedString("tutorial_progress_shots_ongoing_label", "{0}",
                "{1}"),
            LocalizationManager.Instance.GetLocalizedString("tutorial_progress_shots_done_label", "{0}"));
        // The session starts at stage two, so the progress view first marks the points goal as
        // done.
        progressView.FirstGoalComplete();

        gameplayVc.SetViewAsChild(progressView.gameObject);
        _externalRequestHandler.ReplayRequestHandler = new NullReplayRequestHandler();

        CreatePracticeOnboardForStrokePoints(sceneName,
            (rules, machineEntity) => {
                var playerCamera = CreatePracticeCamera(matchObjects.Contexts, profile, rules,
                    matchObjects.DestructionPool);
                var playerEntity = CreatePracticePlayer(profile, playerCamera, matchObjects, gameplayVc);
                playerEntity.AddBallScoreOverride(playerEntity.player.Id, 90);
                SetupInitialPracticeGameplayCamera(playerCamera, playerEntity,
                    machineEntity.ballMachineVisual.TopTransform, rules);
            }, (practiceEntity, ballEntity, targetHitEntity) => {
                CreateGroundTargets(matchObjects.Contexts.game, new GroundTargetFactoryStrongStrokePractice(),
                    matchObjects.DestructionPool);
                var pointsMachineScript = new BallMachineCommandsFactory(matchObjects.Contexts.game);
                // The close-to-net command replaces the baseline command used in the points stage.
                pointsMachineScript.AddOnboardCloseToTheNetNonExpiringCommand();
                ballEntity.isPracticeNoPointsPerInputMultiplier = true;
                targetHitEntity.isPracticeNoPointsPerInputMultiplier = true;
                // Scoring switches from target hits to strong strokes, and the target of 4 matches
                // the second goal passed to progressView.Setup above.
                practiceEntity.isPracticeScoreOnStrongStroke = true;
                practiceEntity.AddPracticeScoreTarget(4);
                practiceEntity.AddGameplayOnboardViewController(gameplayVc);
                practiceEntity.AddGameplayShortLivedMessageFactory(gameplayVc);
                practiceEntity.AddGameplayTutorialProgressVisual(progressView);
                // Only the move to the short local match is wired here, since this session already
                // is the strong-stroke stage.
                gameplayVc.SetGotoPracticeOnboardPartThree(() => {
                    sceneWireframe.PresentLoadingView("loading");
                    localMatchFactory.CreateOnboardShortLocalMatch(exitAction, vc => {
                        sceneWireframe.PresentViewController(vc);
                        sceneWireframe.DismissLoading("loading");
                    });
                });
            }, sceneWireframe, gameplayVc, clientMatchObjects);

        return gameplayVc;
    }

    /// <summary>
    /// Builds stage two into the existing controller and progress view while stage one's view is
    /// still up. Fresh client match objects give it its own contexts, GameLoop and destruction
    /// pool.
    /// </summary>
    private void CreatePracticeOnboardForStrongStroke(
        PlayerGameplayProfile profile,
        SceneWireframe sceneWireframe,
        GameplayTutorialProgressView progressView,
        GameplayOnboardViewController gameplayVc) {
        var clientMatchObjects = CreateClientMatchObjects(PhysicsAttributes.TimeScaleFactor(profile.Attributes));
        var matchObjects = clientMatchObjects.MatchObjects;
        _externalRequestHandler.ReplayRequestHandler = new NullReplayRequestHandler();

        // Uses the Recycle helper rather than the points wrapper, so the controller receives the
        // new GameLoop with its own destroy callback, and no scene lookup or court-line entity is
        // made for this stage.
        CreatePracticeOnboardForStrongStroke((rules, machineEntity) => {
            var playerCamera =
                CreatePracticeCamera(matchObjects.Contexts, profile, rules, matchObjects.DestructionPool);
            var playerEntity = CreatePracticePlayer(profile, playerCamera, matchObjects, gameplayVc);
            playerEntity.AddBallScoreOverride(playerEntity.player.Id, 90);
            SetupInitialPracticeGameplayCamera(playerCamera, playerEntity, machineEntity.ballMachineVisual.TopTransform,
                rules);
        }, (practiceEntity, ballEntity, targetHitEntity) => {
            CreateGroundTargets(matchObjects.Contexts.game, new GroundTargetFactoryStrongStrokePractice(),
                matchObjects.DestructionPool);
            var pointsMachineScript = new BallMachineCommandsFactory(matchObjects.Contexts.game);
            pointsMachineScript.AddOnboardCloseToTheNetNonExpiringCommand();
            ballEntity.isPracticeNoPointsPerInputMultiplier = true;
            targetHitEntity.isPracticeNoPointsPerInputMultiplier = true;
            practiceEntity.isPracticeScoreOnStrongStroke = true;
            practiceEntity.AddPracticeScoreTarget(4);
            practiceEntity.AddGameplayOnboardViewController(gameplayVc);
            practiceEntity.AddGameplayShortLivedMessageFactory(gameplayVc);
            practiceEntity.AddGameplayTutorialProgressVisual(progressView);
        }, sceneWireframe, gameplayVc, clientMatchObjects);
    }

    /// <summary>
    /// Builds an onboarding match against an opponent profile. Only the view wiring and rewards
    /// differ between the short and full variants chosen by config.IsShortMatch.
    /// </summary>
    public SceneViewController CreateOnboardLocalClientMatch(
        string publicId,
        OnboardLocalMatchConfiguration config,
        MatchData matchData,
        IGameplayClient client,
        SceneWireframe sceneWireframe,
        Action exitAction,
        Action<ClientMatchObjects> injectClientObjects) {
        // If publicId matches neither player, isPlayer1 is false, so P2 becomes the local player
        // and P1 the opponent.
        var isPlayer1 = matchData.P1.PlayerId == publicId;
        var player = isPlayer1 ? matchData.P1 : matchData.P2;
        var opponent = isPlayer1 ? matchData.P2 : matchData.P1;
        _externalRequestHandler.ReplayRequestHandler = new NullReplayRequestHandler();

        return CreateClientMatch(matchData, (matchObjects, rules, gameplayVc) => {
                // The opponent base entity is made first, but it gets its character visual only in
                // CreateRemotePlayerVisual. That call has to come before
                // SetupInitialGameplayCameraState, which reads the visual's HeadSpine.
                var opponentEntity = CreateBasePlayer(opponent, matchObjects.Contexts);
                var playerCamera = CreateClientCamera(matchObjects.Contexts, player, rules,
                    matchObjects.DestructionPool);
                var playerEntity = CreateLocalPlayer(player, matchObjects.GameLoop, gameplayVc, matchObjects.Contexts,
                    matchObjects.Config, playerCamera, matchObjects.DestructionPool);
                // The override is added only when the configuration carries a value; otherwise the
                // player keeps the score logic set up by CreateLocalPlayer.
                if (config.PlayerOverrideBallScore.HasValue)
                    playerEntity.AddBallScoreOverride(playerEntity.player.Id, config.PlayerOverrideBallScore.Value);

                // AUTOMATED WALKING
                playerEntity.isAutomaticWalker = true;
                // Both players walk automatically. The opponent is flagged remote, so it has no
                // local input and only gets its visual from CreateRemotePlayerVisual.
                opponentEntity.isAutomaticWalker = true;
                opponentEntity.isRemote = true;
                CreateRemotePlayerVisual(opponent, opponentEntity, matchObjects.Contexts,
                    matchObjects.DestructionPool);
                SetupInitialGameplayCameraState(playerCamera, playerEntity, opponentEntity.characterVisual.Visual.HeadSpine, rules);
            }, (contexts, courtProperties, tourCourtProperties) => {
                // The state uses onboarding rules with a fixed server and config.PointsToWinGame.
                // CreateClientMatch still hands createPlayers rules from CreateOnlineRules for the
                // camera.
                var onboardRules = CreateOnboardMatchRules(matchData, config.FixedServerId, config.PointsToWinGame,
                    courtProperties);
                var gameStateEntity = CreateGameStateEntity(matchData, onboardRules, courtProperties,
                    tourCourtProperties.GetCourtTerrainProperties(matchData.TourId), contexts);
                // Exactly one of the two onboarding flags is set, so systems can branch on either
                // one.
                gameStateEntity.isOnboardShortMatch = config.IsShortMatch;
                gameStateEntity.isOnboardFullMatch = !config.IsShortMatch;
                // This rewrites P0_w on both profiles in matchData. It runs after createPlayers in
                // CreateClientMatch, so the player entities already built keep the positions they
                // read earlier.
                SetGameplayProfileInitialPositions(matchData, onboardRules);
            }, cmo => {
                // The caller receives the client match objects before any view controller is built
                // from them.
                injectClientObjects.Invoke(cmo);
                GameplayViewController gameplayVc = null;
                // The end-match controller is built first so that ConfigureGameplayVc can parent
                // its view under the gameplay view.
                var matchEndVc = CreateEndMatchViewController(matchData, client, player, opponent);
                // The skip action this returns is not kept here. OnboardMatchHandler, created in
                // ConfigureGameplayVc, takes no cleanup callback.
                ConfigureEndMatchExit(matchEndVc, cmo.MatchObjects, client, sceneWireframe, matchData, exitAction);
                // Short matches get the short-match view, the short-match reward handler and a
                // tutorial progress visual. Full matches get the regular view, rewards and the
                // scores and message visual entities.
                if (config.IsShortMatch) {
                    gameplayVc = _viewControllerFactory.CreateShortMatchGameplayViewController();
                    ConfigureGameplayVc(gameplayVc, matchEndVc, cmo, client, sceneWireframe);
                    gameplayVc.SetRewardHandler(new OnboardShortMatchRewardHandler(_playerCache, _oneTimeOfferCache,
                        _bagCache, _tourConfig, _bagsConfig.GetVictoryBagConfig(), _shopCache, _analytics));
                    ConfigureOnboardShortMatchViewController(gameplayVc, cmo.MatchObjects);
                }
                else {
                    gameplayVc = _viewControllerFactory.CreateGameplayViewController();
                    ConfigureGameplayVc(gameplayVc, matchEndVc, cmo, client, sceneWireframe);
                    gameplayVc.SetRewardHandler(new OnboardFullMatchRewardHandler(_playerCache, _oneTimeOfferCache,
                        _bagCache, _tourConfig, _bagsConfig.GetVictoryBagConfig(), _shopCache, _analytics));
                    ConfigureRegularMatchViewController(gameplayVc, cmo.MatchObjects);
                }

                return gameplayVc;
            }, client, sceneWireframe, player, opponent);
    }

    /// <summary>
    /// Shared wiring for both onboarding variants. Entities that let systems reach the view come
    /// first. The end-match view is then reparented with worldPositionStays false so it keeps its
    /// local layout. Last comes the handler that drives the controller through the match.
    /// </summary>
    private void ConfigureGameplayVc(GameplayViewController gameplayVc, EndMatchViewController matchEndVc,
        ClientMatchObjects cmo, IGameplayClient client, SceneWireframe sceneWireframe) {
        CreateGameplayViewControllerEntities(gameplayVc, cmo.MatchObjects);
        matchEndVc.View().transform.SetParent(gameplayVc.View().transform, false);
        var matchHandler = new OnboardMatchHandler(cmo.MatchObjects.GameLoop, _playerCache, client, sceneWireframe,
            gameplayVc, matchEndVc, _analytics, _coroutineWrapper);
        gameplayVc.SetMatchHandler(matchHandler);
    }

    /// <summary>
    /// A one-minute practice session where hits on ground targets score. When the timer ends, the
    /// practice end view offers a way back through exitAction.
    /// </summary>
    public SceneViewController CreatePracticeTimeTrial(
        string sceneName,
        PlayerGameplayProfile profile,
        SceneWireframe sceneWireframe,
        Action exitAction) {
        // Client Setup
        var clientMatchObjects = CreateClientMatchObjects(PhysicsAttributes.TimeScaleFactor(profile.Attributes));
        var gameplayVc =
            _viewControllerFactory.CreateGameplayBasicViewController(clientMatchObjects.MatchObjects.GameLoop,
                sceneWireframe);
        var matchObjects = clientMatchObjects.MatchObjects;
        _externalRequestHandler.ReplayRequestHandler = new NullReplayRequestHandler();

        CreatePracticeTimeTrial(sceneName,
            (rules, machineEntity) => {
                var playerCamera = CreatePracticeCamera(matchObjects.Contexts, profile, rules,
                    matchObjects.DestructionPool);
                var playerEntity = CreatePracticePlayer(profile, playerCamera, matchObjects, gameplayVc);
                SetupInitialPracticeGameplayCamera(playerCamera, playerEntity,
                    machineEntity.ballMachineVisual.TopTransform, rules);
            }, (practiceEntity, ballEntity, targetHitEntity) => {
                CreateGroundTargets(matchObjects.Contexts.game, new GroundTargetFactoryTargetHitPractice(),
                    matchObjects.DestructionPool);
                var pointsMachineScript = new BallMachineCommandsFactory(matchObjects.Contexts.game);
                // Unlike the onboarding stages, this session loads the general practice command
                // set into the ball machine.
                pointsMachineScript.AddPracticeCommands();

                practiceEntity.isPracticeScoreOnTargetHit = true;
                // The duration is given in fixed ticks and in seconds. At an unscaled fixed delta
                // of 0.02 s, 60 / 0.02 gives 3000 ticks, and at 1/60 s it rounds to 3600.
                practiceEntity.AddTimerDuration(
                    Mathf.RoundToInt(60f / matchObjects.Contexts.game.timeScale.unscaledFixedDeltaTime), 60f);
                // The wrapper calls exitAction only when the home button is used, not at the time
                // this builder runs.
                Action gotoHomeCallback = () => {
                    exitAction.Invoke();
                };
                var practiceEndView = CreatePracticeEndView(sceneName, gameplayVc, sceneWireframe, gotoHomeCallback);
                practiceEntity.AddPracticeEndView(practiceEndView);
                var practiceTimeTrialView = CreatePracticeTimeTrialView(matchObjects.Contexts, gameplayVc);
                practiceEntity.AddPracticeTimeTrialView(practiceTimeTrialView);
            }, sceneWireframe, gameplayVc, clientMatchObjects);

        return gameplayVc;
    }

    /// <summary>
    /// A local player set up for practice. The position is replaced with (0, 0, -12) on the
    /// opposite side of z = 0 from the ball machine. The intersection-error flag is forced on after
    /// CreateLocalPlayer, overriding the tour-based value that method may set.
    /// </summary>
    private GameEntity CreatePracticePlayer(PlayerGameplayProfile profile, GameplayCamera gameplayCamera,
        MatchObjects matchObjects, SceneViewController gameplayVc) {
        var playerEntity = CreateLocalPlayer(profile, matchObjects.GameLoop, gameplayVc, matchObjects.Contexts,
            matchObjects.Config, gameplayCamera, matchObjects.DestructionPool);
        playerEntity.isRandomPolarIntersectionError = true;
        playerEntity.isPracticePlayer = true;
        playerEntity.ReplacePosition(new Vector3(0, 0, -12));
        return playerEntity;
    }

    /// <summary>
    /// An online tour match with emoji expressions, a forfeit button and the tour reward flow. The
    /// gameplay controller it returns is the one built in the third lambda.
    /// </summary>
    public SceneViewController CreateSinglePlayerClientMatch(
        string publicId,
        MatchData matchData,
        IGameplayClient client,
        SceneWireframe sceneWireframe,
        Action exitAction) {
        var isPlayer1 = matchData.P1.PlayerId == publicId;
        var player = isPlayer1 ? matchData.P1 : matchData.P2;
        var opponent = isPlayer1 ? matchData.P2 : matchData.P1;
        _externalRequestHandler.ReplayRequestHandler = new NullReplayRequestHandler();

        return CreateClientMatch(matchData, (matchObjects, rules, gameplayVc) => {
            var playerCamera = CreateClientCamera(matchObjects.Contexts, player, rules, matchObjects.DestructionPool);
            var playerEntity = CreateLocalPlayer(player, matchObjects.GameLoop, gameplayVc, matchObjects.Contexts,
                matchObjects.Config, playerCamera, matchObjects.DestructionPool);

            // AUTOMATED WALKING
            playerEntity.isAutomaticWalker = true;

            // The opponent is created after the local player here. Only the camera setup further
            // down needs the opponent's visual, and CreateRemotePlayerVisual adds it just before
            // that.
            var opponentEntity = CreateBasePlayer(opponent, matchObjects.Contexts);
            opponentEntity.isAutomaticWalker = true;
            opponentEntity.isRemote = true;
            // The in-match bubble handler positions itself from the camera, the character's
            // transform and the profile height, so it needs the visual CreateLocalPlayer has
            // already attached.
            var playerHandler =
                CreateGameplayPlayerExpressionHandler(playerCamera.Camera, playerEntity.characterVisual.Visual.transform,
                    player.Attributes.Height);
            (gameplayVc as GameplayViewController).SetExpressionHandler(player.Id, playerHandler);
            (gameplayVc as GameplayViewController).SetupForfeitButton(() => {
                var popupVc = _viewControllerFactory.CreateGenericPopupViewController();
                popupVc.Setup("Forfeit Match", "Are you sure you want to forfeit?\nYou will lose the match.");
                popupVc.SetupTwoButtons("No", () => {
                    popupVc.DismissViewController();
                    popupVc.Destroy();
                }, "Yes", () => {
                    popupVc.DismissViewController();
                    popupVc.Destroy();
                    var inputEntity = matchObjects.Contexts.input.CreateEntity();
                    // The group holds entities carrying Player, LocalPlayer and Clock. Here only
                    // the entity from CreateLocalPlayer sets isLocalPlayer.
                    var players = matchObjects.Contexts.game.GetGroup(GameMatcher.AllOf(GameMatcher.Player,
                        GameMatcher.LocalPlayer, GameMatcher.Clock));
                    foreach (var gameEntity in players) {
                        if (gameEntity.player.Id == (isPlayer1 ? matchData.P1.Id : matchData.P2.Id))
                            inputEntity.AddForfeitInput(playerEntity.clock.Tick + 1, gameEntity.player.Id);
                    }
                });

                gameplayVc.PresentViewController(popupVc);
            });
            // The opponent's visual is created here, before the camera setup below reads its
            // HeadSpine and the opponent handler reads its transform.
            CreateRemotePlayerVisual(opponent, opponentEntity, matchObjects.Contexts, matchObjects.DestructionPool);
            SetupInitialGameplayCameraState(playerCamera, playerEntity, opponentEntity.characterVisual.Visual.HeadSpine, rules);
            var opponentHandler =
                CreateGameplayOpponentExpressionHandler(playerCamera.Camera,
                    opponentEntity.characterVisual.Visual.transform, opponent.Attributes.Height);
            (gameplayVc as GameplayViewController).SetExpressionHandler(opponent.Id, opponentHandler);
        }, (contexts, courtProperties, tourCourtProperties) => {
            var rules = CreateOnlineRules(matchData, courtProperties);
            CreateGameStateEntity(matchData, rules, courtProperties,
                tourCourtProperties.GetCourtTerrainProperties(matchData.TourId), contexts);
            SetGameplayProfileInitialPositions(matchData, rules);
        }, cmo => {
            var matchEndVc = CreateEndMatchViewController(matchData, client, player, opponent);
            var expressionMenu = _viewControllerFactory.CreateGameplayEmojiPanelViewController();
            var localPlayerExpressionHandler = CreatePlayerMatchEndExpressionHandler();
            var remotePlayerExpressionHandler = CreateOpponentMatchEndExpressionHandler();
            // The returned action runs cleanup and then exitAction. The MatchHandler below
            // receives it as its exit path.
            var cleanup = ConfigureEndMatchExit(matchEndVc, cmo.MatchObjects, client, sceneWireframe, matchData,
                exitAction);
            var gameplayVc = _viewControllerFactory.CreateGameplayViewController();
            CreateGameplayViewControllerEntities(gameplayVc, cmo.MatchObjects);
            matchEndVc.View().transform.SetParent(gameplayVc.View().transform, false);
            var matchHandler = new MatchHandler(cmo.MatchObjects.GameLoop, _playerCache, client, _shopClient, _leaguesClient,
                sceneWireframe, gameplayVc, matchEndVc, _mainHubPresentRequester, _analytics, _rating, matchData.TourId,
                _coroutineWrapper, cleanup);
            gameplayVc.SetMatchHandler(matchHandler);
            gameplayVc.SetRewardHandler(new TourMatchRewardHandler(_playerCache, _oneTimeOfferCache, _bagCache,
                _tourConfig, _bagsConfig.GetVictoryBagConfig(), _shopCache, _analytics));
            ConfigureRegularMatchViewController(gameplayVc, cmo.MatchObjects);
            gameplayVc.AttachViewController(expressionMenu);
            // The end-match handlers are separate from the in-match ones. The true flag marks the
            // local player's handler.
            matchEndVc.SetupExpressionHandler(player.Id, localPlayerExpressionHandler, true);
            matchEndVc.SetupExpressionHandler(opponent.Id, remotePlayerExpressionHandler, false);
            // Both emoji callbacks share one body. If the local handler is not muted, each local
            // player gets an EmojiInput for its next tick. If it is muted, a short-lived message
            // entity is shown for a fixed timer of 1.
            expressionMenu.Setup(s => {
                if (!localPlayerExpressionHandler.IsMuted) {
                    var inputEntity = cmo.MatchObjects.Contexts.input.CreateEntity();
                    var players = cmo.MatchObjects.Contexts.game.GetGroup(GameMatcher.AllOf(GameMatcher.Player,
                        GameMatcher.LocalPlayer, GameMatcher.Clock));
                    foreach (var gameEntity in players) {
                        inputEntity.AddEmojiInput(gameEntity.clock.Tick + 1, gameEntity.player.Id, s);
                    }
                } else {
                    var emojiMuted = cmo.MatchObjects.Contexts.game.CreateEntity();
                    emojiMuted.AddGameplayShortLivedMessageRequest(LocalizationManager.Instance.GetLocalizedString("emoji_muted_message"));
                    emojiMuted.AddFixedTimer(1);
                }
            }, s => {
                if (!localPlayerExpressionHandler.IsMuted) {
                    var inputEntity = cmo.MatchObjects.Contexts.input.CreateEntity();
                    var players = cmo.MatchObjects.Contexts.game.GetGroup(GameMatcher.AllOf(GameMatcher.Player,
                        GameMatcher.LocalPlayer, GameMatcher.Clock));
                    foreach (var gameEntity in players) {
                        inputEntity.AddEmojiInput(gameEntity.clock.Tick + 1, gameEntity.player.Id, s);
                    }
                } else {
                    var emojiMuted = cmo.MatchObjects.Contexts.game.CreateEntity();
                    emojiMuted.AddGameplayShortLivedMessageRequest(LocalizationManager.Instance.GetLocalizedString("emoji_muted_message"));
                    emojiMuted.AddFixedTimer(1);
                }
            }, ()=>{
                // The view and both end-match handlers change mute status together, keeping the
                // IsMuted state checked above in step with what the view shows.
                gameplayVc.ChangeMuteStatus();
                localPlayerExpressionHandler.ChangeMuteStatus();
                remotePlayerExpressionHandler.ChangeMuteStatus();
            });
            return gameplayVc;
        }, client, sceneWireframe, player, opponent);
    }

    /// <summary>
    /// A friends match. It differs from the tour match in that the end-of-match controller, handler
    /// and emoji panel are all built by CreateFriendsEndMatchViewController.
    /// </summary>
    public SceneViewController CreateFriendsBattleClientMatch(
        string publicId,
        MatchData matchData,
        IGameplayClient client,
        SceneWireframe sceneWireframe,
        Action exitAction) {
        var isPlayer1 = matchData.P1.PlayerId == publicId;
        var player = isPlayer1 ? matchData.P1 : matchData.P2;
        var opponent = isPlayer1 ? matchData.P2 : matchData.P1;
        _externalRequestHandler.ReplayRequestHandler = new NullReplayRequestHandler();

        return CreateClientMatch(matchData, (matchObjects, rules, gameplayVc) => {
            var playerCamera = CreateClientCamera(matchObjects.Contexts, player, rules, matchObjects.DestructionPool);
            var playerEntity = CreateLocalPlayer(player, matchObjects.GameLoop, gameplayVc, matchObjects.Contexts,
                matchObjects.Config, playerCamera, matchObjects.DestructionPool);

            // AUTOMATED WALKING
            playerEntity.isAutomaticWalker = true;
            var playerHandler = CreateGameplayPlayerExpressionHandler(playerCamera.Camera,
                playerEntity.characterVisual.Visual.transform,
                player.Attributes.Height);
            (gameplayVc as GameplayViewController).SetExpressionHandler(player.Id, playerHandler);
            var opponentEntity = CreateBasePlayer(opponent, matchObjects.Contexts);
            opponentEntity.isAutomaticWalker = true;
            opponentEntity.isRemote = true;
            CreateRemotePlayerVisual(opponent, opponentEntity, matchObjects.Contexts, matchObjects.DestructionPool);

            var opponentHandler =
                CreateGameplayOpponentExpressionHandler(playerCamera.Camera,
                    opponentEntity.characterVisual.Visual.transform, opponent.Attributes.Height);
            (gameplayVc as GameplayViewController).SetExpressionHandler(opponent.Id, opponentHandler);
            // The camera is set up last, after the opponent's visual exists, because it reads the
            // HeadSpine of that visual.
            SetupInitialGameplayCameraState(playerCamera, playerEntity, opponentEntity.characterVisual.Visual.HeadSpine, rules);
        }, (contexts, courtProperties, tourCourtProperties) => {
            var rules = CreateOnlineRules(matchData, courtProperties);
            CreateGameStateEntity(matchData, rules, courtProperties,
                tourCourtProperties.GetCourtTerrainProperties(matchData.TourId), contexts);
            SetGameplayProfileInitialPositions(matchData, rules);
        }, cmo => {
            // The method returns the gameplay controller it builds around the friends end-match
            // view, and that is what CreateClientMatch receives.
            var endMatchVc = CreateFriendsEndMatchViewController(matchData, client, player, opponent,
                cmo.MatchObjects, sceneWireframe, exitAction);

            return endMatchVc;
        }, client, sceneWireframe, player, opponent);
    }

    /// <summary>
    /// Builds a match through CreateClientMatchForOnlineScene. Unlike the other client builders, it
    /// leaves the current ReplayRequestHandler in place.
    /// </summary>
    public SceneViewController CreateOnlineSceneMatch(
        string publicId,
        MatchData matchData,
        IGameplayClient client,
        SceneWireframe sceneWireframe,
        Action exitAction) {
        var isPlayer1 = matchData.P1.PlayerId == publicId;
        var player = isPlayer1 ? matchData.P1 : matchData.P2;
        var opponent = isPlayer1 ? matchData.P2 : matchData.P1;
 
        return CreateClientMatchForOnlineScene(matchData, (matchObjects, rules, gameplayVc) => {
            var playerCamera = CreateClientCamera(matchObjects.Contexts, player, rules, matchObjects.DestructionPool);
            var opponentEntity = CreateBasePlayer(opponent, matchObjects.Contexts);
            var playerEntity = CreateLocalPlayer(player, matchObjects.GameLoop, gameplayVc, matchObjects.Contexts,
                matchObjects.Config, playerCamera, matchObjects.DestructionPool);

            // AUTOMATED WALKING
            playerEntity.isAutomaticWalker = true;
            opponentEntity.isAutomaticWalker = true;
            opponentEntity.isRemote = true;
            CreateRemotePlayerVisual(opponent, opponentEntity, matchObjects.Contexts, matchObjects.DestructionPool);
            // The opponent's root transform, not its HeadSpine, is what the camera tracks in this
            // mode.
            SetupInitialGameplayCameraState(playerCamera, playerEntity, opponentEntity.rootTransform.Transform, rules);
        }, (contexts, courtProperties, tourCourtProperties) => {
            var rules = CreateOnlineRules(matchData, courtProperties);
            CreateGameStateEntity(matchData, rules, courtProperties,
                tourCourtProperties.GetCourtTerrainProperties(matchData.TourId), contexts);
            SetGameplayProfileInitialPositions(matchData, rules);
        }, cmo => {
            var matchEndVc = CreateEndMatchViewController(matchData, client, player, opponent);
            var cleanup = ConfigureEndMatchExit(matchEndVc, cmo.MatchObjects, client, sceneWireframe, matchData,
                exitAction);
            var gameplayVc = _viewControllerFactory.CreateGameplayViewController();
            CreateGameplayViewControllerEntities(gameplayVc, cmo.MatchObjects);
            matchEndVc.View().transform.SetParent(gameplayVc.View().transform, false);
            var matchHandler = new MatchHandler(cmo.MatchObjects.GameLoop, _playerCache, client, _shopClient, _leaguesClient,
                sceneWireframe, gameplayVc, matchEndVc, _mainHubPresentRequester, _analytics, _rating, matchData.TourId,
                _coroutineWrapper, cleanup);
            gameplayVc.SetMatchHandler(matchHandler);
            gameplayVc.SetRewardHandler(new TourMatchRewardHandler(_playerCache, _oneTimeOfferCache, _bagCache,
                _tourConfig, _bagsConfig.GetVictoryBagConfig(), _shopCache, _analytics));
            ConfigureRegularMatchViewController(gameplayVc, cmo.MatchObjects);
            return gameplayVc;
        }, client, sceneWireframe, player, opponent);
    }

    /// <summary>
    /// Replays a match with both players driven as remote entities, so no local input or input UI
    /// is created.
    /// </summary>
    public SceneViewController CreateReplayClientMatch(
        string publicId, 
        MatchData matchData,
        IGameplayClient client,
        SceneWireframe sceneWireframe,
        Action exitAction
    ) {
        var isPlayer1 = matchData.P1.PlayerId == publicId;
        var player = isPlayer1 ? matchData.P1 : matchData.P2;
        var opponent = isPlayer1 ? matchData.P2 : matchData.P1;
        // The court assets are fetched before building and passed to the replay view controllers.
        var courtAssets = _tourAssetsCollection.GetTourAssetsById(matchData.TourId);

        _externalRequestHandler.ReplayRequestHandler = new NullReplayRequestHandler();

        return CreateClientMatch(matchData, (matchObjects, rules, gameplayVc) => {
            // Without CreateLocalPlayer, the camera player and anchor flags are set here by hand
            // so the camera follows the replayed local player.
            var playerEntity = CreateBasePlayer(player, matchObjects.Contexts);
            playerEntity.isAutomaticWalker = true;
            playerEntity.isRemote = true;
            playerEntity.isCameraPlayer = true;
            playerEntity.isCameraAnchor = true;
            var opponentEntity = CreateBasePlayer(opponent, matchObjects.Contexts);
            opponentEntity.isAutomaticWalker = true;
            opponentEntity.isRemote = true;

            // AUTO REMOTE VISUAL
            CreateRemotePlayerVisual(opponent, opponentEntity, matchObjects.Contexts, matchObjects.DestructionPool);
            CreateRemotePlayerVisual(player, playerEntity, matchObjects.Contexts, matchObjects.DestructionPool);
            var playerCamera = CreateClientCamera(matchObjects.Contexts, player, rules,
                matchObjects.DestructionPool);

            var playerHandler = CreateGameplayPlayerExpressionHandler(playerCamera.Camera, playerEntity.characterVisual.Visual.transform, player.Attributes.Height);
            var opponentHandler = CreateGameplayOpponentExpressionHandler(playerCamera.Camera, opponentEntity.characterVisual.Visual.transform, opponent.Attributes.Height);
            (gameplayVc as GameplayViewController).SetExpressionHandler(player.Id,playerHandler);
            (gameplayVc as GameplayViewController).SetExpressionHandler(opponent.Id,opponentHandler);
            SetupInitialGameplayCameraState(playerCamera, playerEntity, opponentEntity.characterVisual.Visual.HeadSpine, rules);
        }, (contexts, courtProperties, tourCourtProperties) => {
            var onlineRules = CreateOnlineRules(matchData, courtProperties);
            var replayStateEntity = CreateGameStateEntity(matchData, onlineRules, courtProperties,
                tourCourtProperties.GetCourtTerrainProperties(matchData.TourId), contexts);
            // The replay flag sits on the game state entity, so systems can tell a replay from a
            // live match.
            replayStateEntity.isReplay = true;
            SetGameplayProfileInitialPositions(matchData, onlineRules);
        }, cmo => {
            return CreateReplayViewControllers(
                cmo.MatchObjects,
                client,
                sceneWireframe,
                player,
                opponent,
                courtAssets,
                exitAction
            );
        }, client, sceneWireframe, player, opponent);
    }

    /// <summary>
    /// Server side of an onboarding match against a bot. Rules and positions come from the
    /// onboarding configuration, and configurePlayers then applies per-player overrides.
    /// </summary>
    public Gameplay CreateOnboardLocalServerMatch(
        string localPublicId,
        string botPublicId,
        OnboardLocalServerMatchConfiguration config,
        MatchData matchData,
        IGameplayMatchServer server, 
        IList<BotProfile> botProfiles
    ) {
        return CreateServerMatch(
            matchData,
            botProfiles,
            (contexts, courtProperties, tourCourtProperties) => {
                var onboardRules = CreateOnboardMatchRules(matchData, config.FixedServerId, config.PointsToWinGame, courtProperties);
                var gameStateEntity = CreateGameStateEntity(matchData, onboardRules, courtProperties, tourCourtProperties.GetCourtTerrainProperties(matchData.TourId), contexts);
                gameStateEntity.isStartGame = true;
                SetGameplayProfileInitialPositions(matchData, onboardRules);
            },
            server,
            (players) => {
                // The dictionary is keyed by PlayerId. localPublicId and botPublicId must both be
                // keys, or the indexer throws KeyNotFoundException.
                if (config.PlayerOverrideBallScore.HasValue)
                    players[localPublicId].AddBallScoreOverride(players[localPublicId].player.Id, config.PlayerOverrideBallScore.Value);

                players[localPublicId].isRetryServeIndefinetely = config.PlayerRetryServeIndefinitely;
                players[botPublicId].isScoreIncreaseSkip = config.BotSkipScore;
            }
        );
    }

    /// <summary>
    /// Server side of a replay. No bots are set up, and the recorded inputs are fed in by a system
    /// added after the loop has been constructed.
    /// </summary>
    public Gameplay CreateReplayServerMatch(MatchData matchData, Replay.Input[] inputs, IGameplayMatchServer server)
    {
        var gameplay = CreateServerMatch(
            matchData,
            new List<BotProfile>(),
            (contexts, courtProperties, tourCourtProperties) =>
            {
                var rules = CreateOnlineRules(matchData, courtProperties);
                var gameStateEntity = CreateGameStateEntity(matchData, rules, courtProperties, tourCourtProperties.GetCourtTerrainProperties(matchData.TourId), contexts);
                gameStateEntity.isStartGame = true;
                gameStateEntity.isReplay = true;
                SetGameplayProfileInitialPositions(matchData, rules);
            },
            server);

        // CreateServerMatch has already built the loop, so the replay input system is appended to
        // its existing fixed systems.
        gameplay.GameLoop.FixedSystems.Add(
            new ServerReplayInputSystem(inputs, gameplay.Contexts.game, gameplay.Contexts.input));

        return gameplay;
    }

    /// <summary>
    /// Standard server match built with online rules and a state entity flagged to start the game.
    /// </summary>
    public Gameplay CreateServerMatch(MatchData matchData, IList<BotProfile> botProfiles,
        IGameplayMatchServer server) {
        // Server Setup
        return CreateServerMatch(matchData, botProfiles, (contexts, courtProperties, tourCourtProperties) => {
            var rules = CreateOnlineRules(matchData, courtProperties);
            var gameStateEntity = CreateGameStateEntity(matchData, rules, courtProperties,
                tourCourtProperties.GetCourtTerrainProperties(matchData.TourId), contexts);
            gameStateEntity.isStartGame = true;
            SetGameplayProfileInitialPositions(matchData, rules);
        }, server);
    }

    /// <summary>
    /// Builds the server contexts and loop, then adds both players as automatic walkers. Players
    /// named by a bot profile get bot components. Players whose PlayerId matches no profile stay as
    /// they are, so their input comes from elsewhere.
    /// </summary>
    private Gameplay CreateServerMatch(MatchData matchData, IList<BotProfile> botProfiles, Action<Contexts, TennisCourtProperties, TourCourtProperties> createGameState, IGameplayMatchServer server, Action<IDictionary<string, GameEntity>> configurePlayers = null) {
        // Match Construction
        var matchObjects = CreateServerMatch(matchData, server, createGameState);

        // Keys are PlayerIds. If P1 and P2 share a PlayerId, the second Add throws
        // ArgumentException.
        IDictionary<string, GameEntity> gameEntityPlayers = new Dictionary<string, GameEntity>(2);

        var player1 = CreateBasePlayer(matchData.P1, matchObjects.Contexts);
        player1.isAutomaticWalker = true;
        gameEntityPlayers.Add(matchData.P1.PlayerId, player1);

        var player2 = CreateBasePlayer(matchData.P2, matchObjects.Contexts);
        player2.isAutomaticWalker = true;
        gameEntityPlayers.Add(matchData.P2.PlayerId, player2);

        foreach (var botProfile in botProfiles) {
            // Each BotId must equal P1's or P2's PlayerId, or the indexer throws
            // KeyNotFoundException. A bot listed twice would get AddBot a second time on the same
            // entity.
            var entity = gameEntityPlayers[botProfile.BotId];

            entity.AddBot(entity.player.Id);
            entity.AddRandomPolarInputType(false, 0, 0, 0, 0);

            // Serve-receive movement is enabled only when this match's tour id appears in the tour
            // config's list.
            if (_tourConfig.GetTourIdsWhereBotMoveAtServeReceive().Any(tid => matchData.TourId.Equals(tid)))
                entity.isBotServeReceiveMove = true;

            if (botProfile.StrokeType == BotProfile.StrokeDecisionType.RandomReturnBall)
                entity.isBotReturnBall = true;

            if (botProfile.MoveType == BotProfile.MoveDecisionType.AutomaticWalkFast)
                entity.isBotFastAutomaticWalk = true;
        }

        // Both players start with a received-input server timestamp of 0, whether or not they are
        // bots.
        player1.AddReceivedInputServerTimestamp(0);
        player2.AddReceivedInputServerTimestamp(0);

        // configurePlayers runs after the bot setup, so its overrides are applied last. A null
        // callback is skipped.
        configurePlayers?.Invoke(gameEntityPlayers);
        
        // Server teardown destroys only the pooled objects, such as the physical net.
        return new Gameplay(matchObjects.Contexts, matchObjects.GameLoop, () => {
            DestroyGameplayObjects(matchObjects.DestructionPool);
        });
    }

    /// <summary>
    /// The visual net is created and pooled, but no entity refers to it.
    /// </summary>
    private void CreateGameNet(Contexts contexts, List<GameObject> destructionPool) =>
        destructionPool.Add(_gameplayAssetsFactory.CreateGameNet().gameObject);

    /// <summary>
    /// Shared client pipeline. It builds the view controller, physical net, players, game state,
    /// systems and loop, then the ball and court visuals. Mode-specific work comes from the three
    /// lambdas.
    /// </summary>
    private SceneViewController CreateClientMatch(MatchData matchData,
        Action<MatchObjects, Rules, SceneViewController> createPlayers,
        Action<Contexts, TennisCourtProperties, TourCourtProperties> createGameState,
        Func<ClientMatchObjects, SceneViewController> createViewController, IGameplayClient client,
        SceneWireframe sceneWireframe, PlayerGameplayProfile localPlayer, PlayerGameplayProfile opponentPlayer) {
        _tourAssetsCollection.GetTourAssetsById(matchData.TourId);
        
        var clientMatchObjects = CreateClientMatchObjects(matchData.TimeScale);
        // A logger entity with a cyan "Client <id>" prefix labels this client's log output.
        clientMatchObjects.MatchObjects.Contexts.game.CreateEntity()
            .AddLogger($"<color=cyan>Client {localPlayer.Id}: </color>");
        // The controller is built first because createPlayers needs it to parent the local
        // player's input UI.
        var gameplayVc = createViewController.Invoke(clientMatchObjects);

        var net = _gameplayAssetsFactory.CreatePhysicalNet();
        clientMatchObjects.MatchObjects.DestructionPool.Add(net.gameObject);
        var courtProperties = _gameplayAssetsFactory.CreateSinglesCourtProperties();
        net.SetNetMesh(net.GenerateNetMesh(courtProperties));
        // Players are created before createGameState runs, so they take P0_w as matchData holds it
        // at this point, and they always get online rules. CreateClientMatchForOnlineScene runs
        // these two steps in the opposite order.
        createPlayers.Invoke(clientMatchObjects.MatchObjects, CreateOnlineRules(matchData, courtProperties), gameplayVc);
        var tourCourtProperties = _gameplayAssetsFactory.CreateTourCourtProperties();
        createGameState.Invoke(clientMatchObjects.MatchObjects.Contexts, courtProperties, tourCourtProperties);
        var clientFixedUpdateSystems = new ClientFixedUpdateSystems(client, _analytics, 
            clientMatchObjects.MatchObjects.Config, clientMatchObjects.MatchObjects.Contexts);
        var clientUpdateSystems = new ClientUpdateSystems(clientMatchObjects.MatchObjects.Config,
            clientMatchObjects.GestureRecognizer, clientMatchObjects.MatchObjects.Contexts, _playerCache, _tutorialCache);
        AddDebugHUDView(clientUpdateSystems, clientMatchObjects.MatchObjects.Contexts, gameplayVc,
            clientMatchObjects.MatchObjects.Config);
        // The loop is constructed before the ball, its visual, the net visual, the shades and the
        // serve glow are created.
        clientMatchObjects.MatchObjects.GameLoop.ConstructLoop(clientMatchObjects.MatchObjects.Contexts,
            clientFixedUpdateSystems, clientUpdateSystems);
        CreateBallVisual(clientMatchObjects.MatchObjects, CreateBall(clientMatchObjects.MatchObjects.Contexts));
        
        CreateGameNet(clientMatchObjects.MatchObjects.Contexts, clientMatchObjects.MatchObjects.DestructionPool);
        CreateBallShades(clientMatchObjects.MatchObjects.Contexts, clientMatchObjects.MatchObjects.DestructionPool);
        CreateServeAreaGlow(clientMatchObjects.MatchObjects);
        return gameplayVc;
    }
    
    /// <summary>
    /// Same pipeline as CreateClientMatch, except that it skips the tour asset lookup and creates
    /// the game state before the players. The players therefore pick up the P0_w values
    /// SetGameplayProfileInitialPositions writes.
    /// </summary>
    private SceneViewController CreateClientMatchForOnlineScene(MatchData matchData,
        Action<MatchObjects, Rules, SceneViewController> createPlayers,
        Action<Contexts, TennisCourtProperties, TourCourtProperties> createGameState,
        Func<ClientMatchObjects, SceneViewController> createViewController, IGameplayClient client,
        SceneWireframe sceneWireframe, PlayerGameplayProfile localPlayer, PlayerGameplayProfile opponentPlayer) {
        
        var clientMatchObjects = CreateClientMatchObjects(matchData.TimeScale);
        clientMatchObjects.MatchObjects.Contexts.game.CreateEntity()
            .AddLogger($"<color=cyan>Client {localPlayer.Id}: </color>");
        var gameplayVc = createViewController.Invoke(clientMatchObjects);
        var courtProperties = _gameplayAssetsFactory.CreateSinglesCourtProperties();
        var net = _gameplayAssetsFactory.CreatePhysicalNet();
        net.SetNetMesh(net.GenerateNetMesh(courtProperties));
        clientMatchObjects.MatchObjects.DestructionPool.Add(net.gameObject);
        var tourCourtProperties = _gameplayAssetsFactory.CreateTourCourtProperties();
        createGameState.Invoke(clientMatchObjects.MatchObjects.Contexts, courtProperties, tourCourtProperties);
        createPlayers.Invoke(clientMatchObjects.MatchObjects, CreateOnlineRules(matchData, courtProperties),
            gameplayVc);
        var clientFixedUpdateSystems = new ClientFixedUpdateSystems(client, _analytics, clientMatchObjects.MatchObjects.Config,
            clientMatchObjects.MatchObjects.Contexts);
        var clientUpdateSystems = new ClientUpdateSystems(clientMatchObjects.MatchObjects.Config,
            clientMatchObjects.GestureRecognizer, clientMatchObjects.MatchObjects.Contexts, _playerCache, _tutorialCache);
        AddDebugHUDView(clientUpdateSystems, clientMatchObjects.MatchObjects.Contexts, gameplayVc,
            clientMatchObjects.MatchObjects.Config);
        clientMatchObjects.MatchObjects.GameLoop.ConstructLoop(clientMatchObjects.MatchObjects.Contexts,
            clientFixedUpdateSystems, clientUpdateSystems);
        CreateBallVisual(clientMatchObjects.MatchObjects, CreateBall(clientMatchObjects.MatchObjects.Contexts));
        CreateGameNet(clientMatchObjects.MatchObjects.Contexts, clientMatchObjects.MatchObjects.DestructionPool);
        CreateBallShades(clientMatchObjects.MatchObjects.Contexts, clientMatchObjects.MatchObjects.DestructionPool);
        CreateServeAreaGlow(clientMatchObjects.MatchObjects);
        return gameplayVc;
    }

    /// <summary>
    /// Wraps CreatePracticeObjects for stages that own their controller. It registers a destroy
    /// callback over this session's pool and adds the court lines from the named scene.
    /// </summary>
    private void CreatePracticeOnboardForStrokePoints(
        string sceneName,
        Action<Rules, GameEntity> createPlayer,
        Action<GameEntity, GameEntity, GameEntity> setupPractice,
        SceneWireframe sceneWireframe,
        GameplayOnboardViewController gameplayVc,
        ClientMatchObjects cmo) {
        gameplayVc.SetDestroyObjectsCallback(() => {
            DestroyGameplayObjects(cmo.MatchObjects.DestructionPool);
        });

        CreatePracticeObjects(cmo, gameplayVc, createPlayer, setupPractice, sceneWireframe);
        // The scene has to be loaded, since CreateCourtVisualEntities reads its root objects.
        var scene = SceneManager.GetSceneByName(sceneName);
        CreateCourtVisualEntities(cmo.MatchObjects.Contexts, scene);
    }

    /// <summary>
    /// Builds a later practice stage into a controller that already exists. Recycle hands it the
    /// new GameLoop together with a destroy callback over this session's pool.
    /// </summary>
    private void CreatePracticeOnboardForStrongStroke(
        Action<Rules, GameEntity> createPlayer,
        Action<GameEntity, GameEntity, GameEntity> setupPractice,
        SceneWireframe sceneWireframe,
        GameplayOnboardViewController gameplayVc,
        ClientMatchObjects cmo) {
        CreatePracticeObjects(cmo, gameplayVc, createPlayer, setupPractice, sceneWireframe);
        gameplayVc.Recycle(cmo.MatchObjects.GameLoop, () => {
            DestroyGameplayObjects(cmo.MatchObjects.DestructionPool);
        });
    }

    /// <summary>
    /// Same steps as the points wrapper, but typed for the basic controller used by the time trial.
    /// </summary>
    private void CreatePracticeTimeTrial(
        string sceneName,
        Action<Rules, GameEntity> createPlayer,
        Action<GameEntity, GameEntity, GameEntity> setupPractice,
        SceneWireframe sceneWireframe,
        GameplayBasicViewController gameplayVc,
        ClientMatchObjects cmo) {
        gameplayVc.SetDestroyObjectsCallback(() => {
            DestroyGameplayObjects(cmo.MatchObjects.DestructionPool);
        });

        CreatePracticeObjects(cmo, gameplayVc, createPlayer, setupPractice, sceneWireframe);
        var scene = SceneManager.GetSceneByName(sceneName);
        CreateCourtVisualEntities(cmo.MatchObjects.Contexts, scene);
    }

    /// <summary>
    /// Shared practice setup. It creates the practice entity, ball, net and shades, then the ball
    /// machine and rules. The mode lambdas run in between, and the practice systems are built last,
    /// once the entities they work on exist.
    /// </summary>
    private void CreatePracticeObjects(
        ClientMatchObjects cmo,
        SceneViewController gameplayVc,
        Action<Rules, GameEntity> createPlayer,
        Action<GameEntity, GameEntity, GameEntity> setupPractice,
        SceneWireframe sceneWireframe) {
        // Client Setup
        cmo.MatchObjects.Contexts.game.CreateEntity()
            .AddLogger($"<color=cyan>Client/Server: </color>");
        var practiceEntity = CreatePracticeEntity(cmo.MatchObjects.Contexts.game);
        var ball = CreateBall(cmo.MatchObjects.Contexts);
        CreateBallVisual(cmo.MatchObjects, ball);
        CreateGameNet(cmo.MatchObjects.Contexts, cmo.MatchObjects.DestructionPool);
        CreateBallShades(cmo.MatchObjects.Contexts, cmo.MatchObjects.DestructionPool);

        // Create player shooter machine
        var initialOffset = new Vector3(0, 0, 15);
        var playerShooterEntity = cmo.MatchObjects.Contexts.game.CreateEntity();
        playerShooterEntity.AddBallMachine(new Vector3(0, 1.2f, 0));
        playerShooterEntity.AddPosition(initialOffset);
        playerShooterEntity.AddInterpolation(0.2f);
        // The machine is given a Player component with id 2 so it can act as the opposing player.
        playerShooterEntity.AddPlayer(2, Vector3.zero);
        var playerShooter = _gameplayAssetsFactory.CreateBallTurret();
        playerShooterEntity.AddRootTransform(playerShooter.transform);
        playerShooterEntity.AddBallMachineVisual(playerShooter);
        cmo.MatchObjects.DestructionPool.Add(playerShooter.gameObject);
        playerShooter.transform.position = initialOffset;

        // Create Rules
        var stateEntity = cmo.MatchObjects.Contexts.gameState.CreateEntity();
        var netProperties = _gameplayAssetsFactory.CreateSinglesCourtProperties();

        var net = _gameplayAssetsFactory.CreatePhysicalNet();
        net.SetNetMesh(net.GenerateNetMesh(netProperties));
        cmo.MatchObjects.DestructionPool.Add(net.gameObject);
        // A rules object with -1 in the slot CreateOnboardMatchRules fills with pointsToWinGame,
        // and with a fixed server of id 1 on Team.A.
        var rules = new Rules(-1, new FixedServer(1, Team.A),
            new AdDeuceServeSideRule(), new FixedCourtSideRule(), netProperties);
        stateEntity.AddRules(rules);
        stateEntity.AddCourtProperties(netProperties.CourtLimitsRect);
        // The player is created once rules and the machine entity exist, since the camera setup
        // reads both.
        createPlayer.Invoke(rules, playerShooterEntity);
        // Practice always uses the "Tour1" terrain, whatever tour the player has reached.
        var terrainProperties = _gameplayAssetsFactory.CreateTourCourtProperties()
            .GetCourtTerrainProperties("Tour1");
        stateEntity.AddCourtTerrain(terrainProperties, terrainProperties.TerminalVelocity,
            terrainProperties.RecoverTimeMultiplier);
        // The rally counter starts at 1 here, while CreateGameStateEntity starts it at 0.
        stateEntity.AddRallyCounter(1);
        var targetHitEntity = CreateTargetHitVisual(cmo.MatchObjects.Contexts.game, cmo.MatchObjects.DestructionPool);

        // The mode lambda receives the practice entity, the ball and the target-hit entity to set
        // flags and views.
        setupPractice.Invoke(practiceEntity, ball, targetHitEntity);

        // Practice uses its own fixed systems with no IGameplayClient, while the update systems
        // are the same client ones matches use.
        var clientFixedUpdateSystems = new PracticeFixedUpdateSystems(cmo.MatchObjects.Contexts,
            cmo.MatchObjects.Config, _analytics);
        var clientUpdateSystems = new ClientUpdateSystems(cmo.MatchObjects.Config, cmo.GestureRecognizer,
            cmo.MatchObjects.Contexts, _playerCache, _tutorialCache);
        cmo.MatchObjects.GameLoop.ConstructLoop(cmo.MatchObjects.Contexts, clientFixedUpdateSystems,
            clientUpdateSystems);
    }

    /// <summary>
    /// The end view is added as a child of the gameplay view and shows the stored highscore. Its
    /// second action does nothing.
    /// </summary>
    private PracticeEndView CreatePracticeEndView(
        string sceneName,
        GameplayBasicViewController gameplayVc,
        SceneWireframe sceneWireframe,
        Action gotoHomeCallback) {
        var practiceEndView = _viewControllerFactory.CreatePracticeEndView();
        gameplayVc.SetViewAsChild(practiceEndView.gameObject);
        practiceEndView.SetupHighscore(new PlayerHighscore().GetHighscore());
        practiceEndView.Setup(gotoHomeCallback, () => { });
        return practiceEndView;
    }

    private PracticeTimeTrialView CreatePracticeTimeTrialView(
        Contexts contexts,
        GameplayBasicViewController gameplayVc) {
        var practiceTimeTrialView = _viewControllerFactory.CreatePracticeTimeTrialView();
        gameplayVc.SetViewAsChild(practiceTimeTrialView.gameObject);
        // A new PlayerHighscore is created each time, so each view reads the highscore when it is
        // built.
        practiceTimeTrialView.SetupHighscore(new PlayerHighscore().GetHighscore());
        practiceTimeTrialView.SetExitButtonEnabled(true);

        return practiceTimeTrialView;
    }

    /// <summary>
    /// Practice score and both streak counters start at zero for a new session.
    /// </summary>
    private GameEntity CreatePracticeEntity(GameContext context) {
        var entity = context.CreateEntity();
        entity.AddPracticeScore(0, 0, 0);
        entity.AddPracticeNoStrokeStreak(0);
        entity.AddPracticeTargetMissStreak(0);
        return entity;
    }

    /// <summary>
    /// One visual and one entity per parameter set from the factory. Each visual is pooled.
    /// </summary>
    private void CreateGroundTargets(GameContext context, GroundTargetFactory factory,
        List<GameObject> destructionPool) {
        foreach (var parameters in factory.GenerateTarget()) {
            var groundTargetVisual = _gameplayAssetsFactory.CreateGroundTarget();
            groundTargetVisual.SetupWithParameters(parameters);
            context.CreateEntity().AddGroundTargetVisual(groundTargetVisual);
            destructionPool.Add(groundTargetVisual.gameObject);
        }
    }

    /// <summary>
    /// The hit visual starts inactive, and only its entity is handed on to the practice setup.
    /// </summary>
    private GameEntity CreateTargetHitVisual(GameContext context, List<GameObject> destructionPool) {
        var entity = context.CreateEntity();

        var targetHit = _gameplayAssetsFactory.CreateTargetHitVisual();
        targetHit.gameObject.SetActive(false);
        entity.AddTargetHitVisual(targetHit);
        destructionPool.Add(targetHit.gameObject);

        return entity;
    }

    /// <summary>
    /// Builds the headless match objects: contexts, court, net, game state and server systems. The
    /// ball is created after the loop is constructed, and the server never adds a ball visual.
    /// </summary>
    private MatchObjects CreateServerMatch(MatchData matchData, IGameplayMatchServer server,
        Action<Contexts, TennisCourtProperties, TourCourtProperties> createGameState) {
        var matchObjects = CreateServerMatchObjects(matchData.TimeScale);
        // The bot-match flag is written into the shared config before any system receives it.
        matchObjects.Config.IsBotMatch = matchData.IsBotMatch();

        // Create court
        var courtProperties = _gameplayAssetsFactory.CreateSinglesCourtProperties();
        var net = _gameplayAssetsFactory.CreatePhysicalNet();
        matchObjects.DestructionPool.Add(net.gameObject);
        net.SetNetMesh(net.GenerateNetMesh(courtProperties));
        var tourCourtProperties = _gameplayAssetsFactory.CreateTourCourtProperties();
        // Game state is created before the systems are constructed.
        createGameState.Invoke(matchObjects.Contexts, courtProperties, tourCourtProperties);

        var attributesFactory = new GameplayAttributesFactory(_gameplayParametersFactory.CreateCharacterCurveParameters());
        var serverFixedUpdateSystems = new ServerFixedUpdateSystems(matchObjects.Config, server, 
            new PhysicsAggregator(_itemsConfig), attributesFactory, matchObjects.Contexts);
        var serverUpdateSystems = new ServerUpdateSystems(matchObjects.Contexts);
        matchObjects.GameLoop.ConstructLoop(matchObjects.Contexts, serverFixedUpdateSystems, serverUpdateSystems);
        // The returned ball entity is not kept, because server systems reach it through the
        // contexts.
        CreateBall(matchObjects.Contexts);
        return matchObjects;
    }

    /// <summary>
    /// Client match objects add a physical ground and a gesture recognizer GameObject, both pooled,
    /// so client cleanup destroys them with the rest.
    /// </summary>
    private ClientMatchObjects CreateClientMatchObjects(float timeScaleFactor) {
        var matchObjects = CreateMatchObjects(new TennisContexts(timeScaleFactor));
        var ground = _gameplayAssetsFactory.CreatePhysicalGround();
        matchObjects.DestructionPool.Add(ground);
        var gestureRecognizer = new GameObject("GestureRecognizer").AddComponent<GestureRecognizer>();
        matchObjects.DestructionPool.Add(gestureRecognizer.gameObject);
        return new ClientMatchObjects(matchObjects, gestureRecognizer);
    }

    /// <summary>
    /// Server contexts get a global clock entity starting at 0 and a logger labelled with a green
    /// "Server" prefix. Clients build no global clock here.
    /// </summary>
    private MatchObjects CreateServerMatchObjects(float timeScaleFactor) {
        var matchObjects = CreateMatchObjects(new TennisContexts(timeScaleFactor));
        var clock = matchObjects.Contexts.game.CreateEntity();
        clock.AddClock(0);
        clock.isGlobalClock = true;
        matchObjects.Contexts.game.CreateEntity().AddLogger($"<color=green>Server: </color>");
        return matchObjects;
    }

    /// <summary>
    /// The GameLoop GameObject is created here but not added to the pool. Client cleanup closures
    /// destroy it separately.
    /// </summary>
    private MatchObjects CreateMatchObjects(Contexts contexts) {
        var gameLoopGO = new GameObject("GameLoop");
        var gameLoop = gameLoopGO.AddComponent<GameLoop>();
        var destructionPool = new List<GameObject>();

        // Game Config Setup
        var swipeParametersCollection = _gameplayParametersFactory.CreateSwipeParametersCollection();
        // The screen DPI measured on the device is written into the swipe-assist parameters before
        // the config is assembled.
        swipeParametersCollection.SwipeDirectHelpingGameplayParameters.ScreenDpi = GetScreenDpi();
        var ballVisualParameters = _gameplayParametersFactory.CreateBallVisualParameters();
        var gameplayParameters = _gameplayParametersFactory.CreateGameplayParameters();
        var staminaParameters = _gameplayParametersFactory.CreateStaminaParameters();
        var cameraParameters = _gameplayParametersFactory.CreateCameraParameters();
        var gameplayConfig = new GameplayConfig(ballVisualParameters, gameplayParameters,
            staminaParameters, swipeParametersCollection, 
            new StandardIntermissionParameters(contexts.game.timeScale.unscaledFixedDeltaTime), cameraParameters);
        return new MatchObjects(gameLoop, contexts, gameplayConfig, destructionPool);
    }

    /// <summary>
    /// Reads Android DisplayMetrics through the current Unity activity and averages the horizontal
    /// and vertical DPI. For example, 400 and 420 give 410.
    /// </summary>
    private float GetScreenDpi() {
        var unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var unityActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        var metrics = new AndroidJavaObject("android.util.DisplayMetrics");
        unityActivity.Call<AndroidJavaObject>("getWindowManager")
            .Call<AndroidJavaObject>("getDefaultDisplay")
            .Call("getMetrics", metrics);
        return ((metrics.Get<float>("xdpi") + metrics.Get<float>("ydpi")) / 2);
    }

    /// <summary>
    /// The end-match controller is built hidden. Both portraits come from the character item among
    /// each profile's equipped items.
    /// </summary>
    private EndMatchViewController CreateEndMatchViewController(MatchData matchData, IGameplayClient client,
        PlayerGameplayProfile localPlayer, PlayerGameplayProfile opponentPlayer) {
        var matchEndVc = _viewControllerFactory.CreateMatchEndViewController(client);
        matchEndVc.View().gameObject.SetActive(false);
        var tour = _tourConfig.GetTourById(matchData.TourId);
        var playerImageSprite = _itemAssetsFactory.GetCharacterSprite(
            _itemAssetsFactory.GetEquippedVisualItemAssets(GetItemIds(localPlayer)).Character.ItemId);
        var opponentImageSprite = _itemAssetsFactory.GetCharacterSprite(
            _itemAssetsFactory.GetEquippedVisualItemAssets(GetItemIds(opponentPlayer)).Character.ItemId);
        matchEndVc.Setup(tour, opponentPlayer.PlayerId, localPlayer.Name, opponentPlayer.Name, playerImageSprite,
            opponentImageSprite);

        return matchEndVc;
    }

    /// <summary>
    /// Returns the skip action, which runs cleanup and then exitAction. The end-match view receives
    /// cleanup, skip and exitAction separately. Cleanup removes the GameLoop object and the pool,
    /// disconnects the client and resets the analytics match memory.
    /// </summary>
    private Action ConfigureEndMatchExit(EndMatchViewController matchEndVc, MatchObjects matchObjects,
        IGameplayClient client, SceneWireframe sceneWireframe, MatchData matchData, Action exitAction) {
        Action cleanup = () => {
            GameObject.Destroy(matchObjects.GameLoop.gameObject);
            DestroyGameplayObjects(matchObjects.DestructionPool);
            client.Disconnect();
            Logger.Log("MatchFactory::exitCallback");
            _analytics.ResetMatchMemory();
        };
        _tourAssetsCollection.GetTourAssetsById(matchData.TourId);
        Action skipEndMatch = () => {
            cleanup();
            exitAction();
        };
        matchEndVc.SetupActions(cleanup, skipEndMatch, exitAction);
        return skipEndMatch;
    }

    /// <summary>
    /// Hides the gameplay view, then registers it with the game context for view and message
    /// systems. It also adds the official review view and the stamina view entity.
    /// </summary>
    private void CreateGameplayViewControllerEntities(GameplayViewController gameplayVc, MatchObjects matchObjects) {
        gameplayVc.View().gameObject.SetActive(false);
        var gameplayViewControllerEntity = matchObjects.Contexts.game.CreateEntity();
        gameplayViewControllerEntity.AddGameplayViewController(gameplayVc);
        gameplayViewControllerEntity.AddGameplayShortLivedMessageFactory(gameplayVc);
        CreateOfficialReviewEntity(matchObjects, gameplayVc);
        CreateStaminaEntity(gameplayVc, matchObjects.Contexts.game);
    }

    /// <summary>
    /// The player bubble positions itself from the camera, the character transform and the height.
    /// </summary>
    private ExpressionHandler CreateGameplayPlayerExpressionHandler(Camera camera, Transform character, float height) {
        var bubbles = new ExpressionHandler(_emojiAssetsCollection, _emojiAssetsFactory, 
            _viewControllerFactory.CreateEmojiBubble(), _viewControllerFactory.CreateSpeechBubble());
        var pc = new GameplayPlayerBubblePositionCalculator();
        pc.Setup(camera, character, height);
        bubbles.SetPositionCalculator(pc);
        
        return bubbles;
    }
    
    /// <summary>
    /// Same as the player handler, but both bubbles are marked as the opponent's and use the
    /// opponent position calculator.
    /// </summary>
    private ExpressionHandler CreateGameplayOpponentExpressionHandler(Camera camera, Transform character, float height) {
        var emojiBubble = _viewControllerFactory.CreateEmojiBubble();
        emojiBubble.SetOpponent();
        var speechBubble = _viewControllerFactory.CreateSpeechBubble();
        speechBubble.SetOpponent();
        var bubbles = new ExpressionHandler(_emojiAssetsCollection, _emojiAssetsFactory, emojiBubble, speechBubble);
        var pc = new GameplayOpponentBubblePositionCalculator();
        pc.Setup(camera, character, height);
        bubbles.SetPositionCalculator(pc);
        
        return bubbles;
    }
    
    /// <summary>
    /// The end-match handlers get no position calculator, and the bubbles are set to their
    /// match-end player or opponent look.
    /// </summary>
    private ExpressionHandler CreatePlayerMatchEndExpressionHandler() {
        var emojiBubble = _viewControllerFactory.CreateEmojiBubble();
        emojiBubble.SetMatchEndPlayer();
        var speechBubble = _viewControllerFactory.CreateSpeechBubble();
        speechBubble.SetMatchEndPlayer();
        var bubbles = new ExpressionHandler(_emojiAssetsCollection, _emojiAssetsFactory, emojiBubble, speechBubble);
        
        return bubbles;
    }
    
    private ExpressionHandler CreateOpponentMatchEndExpressionHandler() {
        var emojiBubble = _viewControllerFactory.CreateEmojiBubble();
        emojiBubble.SetMatchEndOpponent();
        var speechBubble = _viewControllerFactory.CreateSpeechBubble();
        speechBubble.SetMatchEndOpponent();
        var bubbles = new ExpressionHandler(_emojiAssetsCollection, _emojiAssetsFactory, emojiBubble, speechBubble);

        return bubbles;
    }

    /// <summary>
    /// Entities that let message and score systems reach the regular gameplay view.
    /// </summary>
    private void ConfigureRegularMatchViewController(GameplayViewController gameplayVc, MatchObjects matchObjects) {
        matchObjects.Contexts.game.CreateEntity().AddGameplayMessageVisual(gameplayVc);
        matchObjects.Contexts.game.CreateEntity().AddGameplayScoresVisual(gameplayVc);
    }

    /// <summary>
    /// The progress view is parented with Unity's default world-position-stays behaviour, so its
    /// local scale is reset to one afterwards. Ongoing and done texts use the same label for each
    /// of the two goals of 1.
    /// </summary>
    private void ConfigureOnboardShortMatchViewController(GameplayViewController gameplayVc, MatchObjects matchObjects) {
        var onboardProgressView = _viewControllerFactory.CreateGameplayTutorialProgressView();
        onboardProgressView.transform.SetParent(gameplayVc.View().transform);
        onboardProgressView.GetComponent<RectTransform>().anchoredPosition =
            new Vector3(-16.75f, 64);
        onboardProgressView.transform.localScale = Vector3.one;
        onboardProgressView.Setup(1,
            LocalizationManager.Instance.GetLocalizedString("tutorial_progress_short_match_label_1"),
            LocalizationManager.Instance.GetLocalizedString("tutorial_progress_short_match_label_1"), 1,
            LocalizationManager.Instance.GetLocalizedString("tutorial_progress_short_match_label_2"),
            LocalizationManager.Instance.GetLocalizedString("tutorial_progress_short_match_label_2"));
        matchObjects.Contexts.game.CreateEntity().AddGameplayTutorialProgressVisual(onboardProgressView);
    }

    /// <summary>
    /// Replay views share a single cleanup. Unlike ConfigureEndMatchExit's cleanup, it also calls
    /// exitAction and does not reset analytics. The skip button and the end view both use it.
    /// </summary>
    private SceneViewController CreateReplayViewControllers(
        MatchObjects matchObjects,
        IGameplayClient client,
        SceneWireframe sceneWireframe,
        PlayerGameplayProfile localPlayer, 
        PlayerGameplayProfile opponentPlayer,
        TourCourtAssets courtAssets, 
        Action exitAction
    ) {
        var matchEndVc = _viewControllerFactory.CreateReplayMatchEndViewController(opponentPlayer.Team, client);
        matchEndVc.View().gameObject.SetActive(false);
        Action cleanup = () => {
            GameObject.Destroy(matchObjects.GameLoop.gameObject);
            DestroyGameplayObjects(matchObjects.DestructionPool);
            client.Disconnect();
            Logger.Log("MatchFactory::exitCallback");
            exitAction.Invoke();
        };

        matchEndVc.SetupActions(cleanup);
        var playerImageSprite =
            _itemAssetsFactory.GetCharacterSprite(
                _itemAssetsFactory.GetEquippedVisualItemAssets(GetItemIds(localPlayer)).Character.ItemId);
        var opponentImageSprite =
            _itemAssetsFactory.GetCharacterSprite(
                _itemAssetsFactory.GetEquippedVisualItemAssets(GetItemIds(opponentPlayer)).Character.ItemId);
        matchEndVc.Setup(localPlayer.Name, opponentPlayer.Name, playerImageSprite, opponentImageSprite);

        // gameplay view controller creation
        var gameplayVc = _viewControllerFactory.CreateGameplayViewController();
        gameplayVc.SetupSkipCallback(cleanup);
        matchEndVc.View().transform.SetParent(gameplayVc.View().transform, false);
        var matchHandler = new ReplayMatchHandler(matchObjects.GameLoop, client, gameplayVc, matchEndVc,
            sceneWireframe, _coroutineWrapper);
        gameplayVc.SetMatchHandler(matchHandler);

        // These entity registrations cover what ConfigureRegularMatchViewController and
        // CreateGameplayViewControllerEntities add, but without the short-lived message factory.
        matchObjects.Contexts.game.CreateEntity().AddGameplayMessageVisual(gameplayVc);
        matchObjects.Contexts.game.CreateEntity().AddGameplayScoresVisual(gameplayVc);
        matchObjects.Contexts.game.CreateEntity().AddGameplayViewController(gameplayVc);
        CreateOfficialReviewEntity(matchObjects, gameplayVc);
        CreateStaminaEntity(gameplayVc, matchObjects.Contexts.game);
        gameplayVc.View().gameObject.SetActive(false);
        return gameplayVc;
    }
    
    /// <summary>
    /// Builds the friends end-match view and the gameplay controller around it, with emoji panel,
    /// MatchHandler and tour rewards. It returns the gameplay controller.
    /// </summary>
    private SceneViewController CreateFriendsEndMatchViewController(
        MatchData matchData,
        IGameplayClient client,
        PlayerGameplayProfile localPlayer, 
        PlayerGameplayProfile opponentPlayer, 
        MatchObjects matchObjects, 
        SceneWireframe sceneWireframe, 
        Action exitAction
    ) {
        var endMatchVc = _viewControllerFactory.CreateFriendsEndMatchViewController(opponentPlayer.PlayerId);
        endMatchVc.View().gameObject.SetActive(false);
        var playerImageSprite =
            _itemAssetsFactory.GetCharacterSprite(
                _itemAssetsFactory.GetEquippedVisualItemAssets(GetItemIds(localPlayer)).Character.ItemId);
        var opponentImageSprite =
            _itemAssetsFactory.GetCharacterSprite(
                _itemAssetsFactory.GetEquippedVisualItemAssets(GetItemIds(opponentPlayer)).Character.ItemId);
        endMatchVc.Setup(localPlayer.Name, opponentPlayer.Name, playerImageSprite, opponentImageSprite);
        // Cleanup destroys the GameLoop object and the pool, disconnects the client and resets
        // analytics. The skip action adds exitAction and is the only action given to the view and
        // handler.
        Action cleanup = () => {
            GameObject.Destroy(matchObjects.GameLoop.gameObject);
            DestroyGameplayObjects(matchObjects.DestructionPool);
            client.Disconnect();
            Logger.Log("MatchFactory::exitCallback");
            _analytics.ResetMatchMemory();
        };
        Action skipEndMatch = () => {
            cleanup();
            exitAction();
        };
        
        endMatchVc.SetupActions(skipEndMatch);
        
        var gameplayVc = _viewControllerFactory.CreateGameplayViewController();
        endMatchVc.View().transform.SetParent(gameplayVc.View().transform, false);
        var expressionMenu = _viewControllerFactory.CreateGameplayEmojiPanelViewController();
        var localPlayerExpressionHandler = CreatePlayerMatchEndExpressionHandler();
        var remotePlayerExpressionHandler = CreateOpponentMatchEndExpressionHandler();
        CreateGameplayViewControllerEntities(gameplayVc, matchObjects);
        endMatchVc.View().transform.SetParent(gameplayVc.View().transform, false);
        endMatchVc.SetupExpressionHandler(localPlayer.Id, localPlayerExpressionHandler, true);
        endMatchVc.SetupExpressionHandler(opponentPlayer.Id, remotePlayerExpressionHandler, false);
        var matchHandler = new MatchHandler(matchObjects.GameLoop, _playerCache, client, _shopClient, _leaguesClient,
            sceneWireframe, gameplayVc, endMatchVc, _mainHubPresentRequester, _analytics, _rating, matchData.TourId,
            _coroutineWrapper, skipEndMatch);
        gameplayVc.SetMatchHandler(matchHandler);
        gameplayVc.SetRewardHandler(new TourMatchRewardHandler(_playerCache, _oneTimeOfferCache, _bagCache, 
            _tourConfig, _bagsConfig.GetVictoryBagConfig(), _shopCache, _analytics));
        gameplayVc.AttachViewController(expressionMenu);
        // Emoji sending works as in the single-player match. While muted, a short-lived message is
        // shown instead of input being queued.
        expressionMenu.Setup(s => {
            if (!localPlayerExpressionHandler.IsMuted) {
                var inputEntity = matchObjects.Contexts.input.CreateEntity();
                var players = matchObjects.Contexts.game.GetGroup(GameMatcher.AllOf(GameMatcher.Player,
                    GameMatcher.LocalPlayer, GameMatcher.Clock));
                foreach (var gameEntity in players) {
                    inputEntity.AddEmojiInput(gameEntity.clock.Tick + 1, gameEntity.player.Id, s);
                }
            } else {
                var emojiMuted = matchObjects.Contexts.game.CreateEntity();
                emojiMuted.AddGameplayShortLivedMessageRequest(LocalizationManager.Instance.GetLocalizedString("emoji_muted_message"));
                emojiMuted.AddFixedTimer(1);
            }
        }, s => {
            if (!localPlayerExpressionHandler.IsMuted) {
                var inputEntity = matchObjects.Contexts.input.CreateEntity();
                var players = matchObjects.Contexts.game.GetGroup(GameMatcher.AllOf(GameMatcher.Player,
                    GameMatcher.LocalPlayer, GameMatcher.Clock));
                foreach (var gameEntity in players) {
                    inputEntity.AddEmojiInput(gameEntity.clock.Tick + 1, gameEntity.player.Id, s);
                }
            } else {
                var emojiMuted = matchObjects.Contexts.game.CreateEntity();
                emojiMuted.AddGameplayShortLivedMessageRequest(LocalizationManager.Instance.GetLocalizedString("emoji_muted_message"));
                emojiMuted.AddFixedTimer(1);
            }
        }, ()=>{
            gameplayVc.ChangeMuteStatus();
            localPlayerExpressionHandler.ChangeMuteStatus();
            remotePlayerExpressionHandler.ChangeMuteStatus();
        });
        ConfigureRegularMatchViewController(gameplayVc, matchObjects);
        return gameplayVc;
    }

    /// <summary>
    /// Each shade gets its own entity and starts inactive.
    /// </summary>
    private void CreateBallShades(Contexts contexts, List<GameObject> destructionPool) {
        var shades = _gameplayAssetsFactory.CreateBallShades();
        foreach (var ballShade in shades) {
            contexts.game.CreateEntity().AddBallShade(ballShade);
            destructionPool.Add(ballShade.gameObject);
            ballShade.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The review view is placed as the first child of the gameplay view, so Unity UI draws it
    /// behind its siblings. Both the review camera and the view are pooled.
    /// </summary>
    private void CreateOfficialReviewEntity(MatchObjects matchObjects, IGameplayViewController gameplayVc) {
        var reviewView = _gameplayAssetsFactory.CreateReviewCameraView();
        reviewView.transform.SetParent(gameplayVc.View().transform, false);
        reviewView.transform.SetAsFirstSibling();
        matchObjects.DestructionPool.Add(reviewView.ReviewCamera.gameObject);
        matchObjects.DestructionPool.Add(reviewView.transform.gameObject);
        matchObjects.Contexts.game.CreateEntity().AddOfficialReviewVisual(reviewView);
    }

    /// <summary>
    /// The ball visual records the ball GameObject's spawn position and starts with no trail force
    /// and a warped parametric time of 0.
    /// </summary>
    private GameObject CreateBallVisual(MatchObjects matchObjects, GameEntity ball) {
        var ballGO = _gameplayAssetsFactory.CreateBall();
        var ballVisual = ballGO.GetComponent<BallVisual>();
        var ballSpeedVisual = _gameplayAssetsFactory.CreateBallSpeedVisual();
        ball.AddBallSpeedVisual(ballSpeedVisual);
        matchObjects.DestructionPool.Add(ballSpeedVisual.gameObject);
        ball.AddBallVisual(ballVisual, ballGO.transform.position, BallTrailForce.None);
        ball.AddWarpedParametricTime(0f);
        matchObjects.DestructionPool.Add(ballGO);

        return ballGO;
    }

    private GameplayCamera CreateClientCamera(Contexts contexts, PlayerGameplayProfile profile, Rules rules,
        List<GameObject> destructionPool) {
        var gameplayCamera = CreateCamera(destructionPool);
        CreateCameraEntity(contexts, gameplayCamera, profile, rules, destructionPool);
        return gameplayCamera;
    }

    /// <summary>
    /// Practice cameras always start in rally mode, replacing the serve-based mode
    /// CreateCameraEntity chooses. The other camera values are kept.
    /// </summary>
    private GameplayCamera CreatePracticeCamera(Contexts contexts, PlayerGameplayProfile profile, Rules rules,
        List<GameObject> destructionPool) {
        var gameplayCamera = CreateCamera(destructionPool);
        var cameraEntity = CreateCameraEntity(contexts, gameplayCamera, profile, rules, destructionPool);
        cameraEntity.ReplaceGameplayCamera(false, cameraEntity.gameplayCamera.Interface, cameraEntity.gameplayCamera.LookAt,
            cameraEntity.gameplayCamera.Follow, CameraMode.RallyCamera);
        return gameplayCamera;
    }

    private GameplayCamera CreateCamera(List<GameObject> destructionPool) {
        var gameplayCamera = _gameplayAssetsFactory.CreateCamera();
        var pointsFactory = _gameplayAssetsFactory.CreateInterestPointsFactory();
        gameplayCamera.SetInterestPointsFactory(pointsFactory);
        destructionPool.Add(gameplayCamera.gameObject);
        return gameplayCamera;
    }

    /// <summary>
    /// The camera looks at the opposing T position from the profile's start point. It uses rally
    /// mode if the profile's team serves first at serve 0, game 0, and anchored mode otherwise.
    /// </summary>
    private GameEntity CreateCameraEntity(Contexts contexts, GameplayCamera camera, PlayerGameplayProfile profile,
        Rules rules, List<GameObject> destructionPool) {
        var cameraEntity = contexts.game.CreateEntity();
        cameraEntity.AddGameplayCamera(false, camera, rules.GetOpposingTPosition(profile.P0_w), profile.P0_w,
            profile.Team == rules.GetServerTeam(0, 0) ? CameraMode.RallyCamera : CameraMode.RallyAnchoredCamera);
        var impulseSource = _gameplayAssetsFactory.CreateImpulseSource();
        cameraEntity.AddCameraImpulseSource(impulseSource);
        destructionPool.Add(impulseSource.gameObject);
        return cameraEntity;
    }

    /// <summary>
    /// Sets the camera's initial state from the player entity's position rather than the profile.
    /// It always starts on the deuce court and takes its mode from the serve 0, game 0 server.
    /// </summary>
    private void SetupInitialGameplayCameraState(GameplayCamera gameplayCamera, GameEntity playerEntity, Transform opponentTransform, Rules rules) {
        var isServer = playerEntity.team.Team == rules.GetServerTeam(0, 0);
        gameplayCamera.Setup(CourtSide.DeuceCourt, rules.GetHalfCourtSide(playerEntity.team.Team));
        gameplayCamera.SetPlayerTransform(playerEntity.rootTransform.Transform);
        gameplayCamera.SetOpponentTransform(opponentTransform);
        gameplayCamera.Mode = isServer ? CameraMode.RallyCamera : CameraMode.RallyAnchoredCamera;
        gameplayCamera.LookAt = rules.GetOpposingTPosition(playerEntity.position.Position);
        gameplayCamera.Follow = playerEntity.position.Position;
        gameplayCamera.UpdateCamera();
    }

    /// <summary>
    /// Same as the match setup, but rally mode is fixed and the ball machine's top stands in for
    /// the opponent.
    /// </summary>
    private void SetupInitialPracticeGameplayCamera(GameplayCamera gameplayCamera, GameEntity playerEntity, Transform machineHead, Rules rules) {
        gameplayCamera.Setup(CourtSide.DeuceCourt, rules.GetHalfCourtSide(playerEntity.team.Team));
        gameplayCamera.SetPlayerTransform(playerEntity.rootTransform.Transform);
        gameplayCamera.SetOpponentTransform(machineHead);
        gameplayCamera.Mode = CameraMode.RallyCamera;
        gameplayCamera.LookAt = rules.GetOpposingTPosition(playerEntity.position.Position);
        gameplayCamera.Follow = playerEntity.position.Position;
        gameplayCamera.UpdateCamera();
    }

    /// <summary>
    /// The serve area glow starts hidden and is flagged so serve-area systems can find it.
    /// </summary>
    private void CreateServeAreaGlow(MatchObjects matchObjects) {
        var serveGlow = _gameplayAssetsFactory.CreateServeAreaGlow();
        var serveGlowEntity = matchObjects.Contexts.game.CreateEntity();
        serveGlowEntity.isServeAreaVisual = true;
        serveGlowEntity.AddVisibility(serveGlow, false);
        serveGlowEntity.AddRootTransform(serveGlow.transform);
        matchObjects.DestructionPool.Add(serveGlow);
    }

    private void CreateStaminaEntity(IGameplayViewController gameplayViewController, GameContext gameContext) {
        gameContext.CreateEntity().AddStaminaVisual(gameplayViewController.GetStaminaView());
    }

    /// <summary>
    /// The scene must contain a root object tagged "GameplayArena" that has CourtLinesVisual.
    /// Otherwise FirstOrDefault yields null and the next call throws.
    /// </summary>
    private void CreateCourtVisualEntities(Contexts contexts, Scene arenaScene) {
        var courtLines = arenaScene.GetRootGameObjects()
            .FirstOrDefault(go => go.tag.Equals("GameplayArena"))
            .GetComponent<CourtLinesVisual>();
        courtLines.SetRenderQueue();
        contexts.game.CreateEntity().AddCourtLinesVisual(courtLines);
    }

    private void RotateSingleSidedArena(PlayerGameplayProfile localPlayer, IGameRules gameRules, Scene arenaScene) {
        var yAxisRotation = gameRules.GetHalfCourtSide(localPlayer.Team) == HalfCourtSide.Positive ? 180 : 0;
        arenaScene.GetRootGameObjects()
            .FirstOrDefault(go => go.tag.Equals("GameplayArena"))
            .transform.Rotate(new Vector3(0, yAxisRotation, 0), Space.Self);
    }

    /// <summary>
    /// Builds the local player's entity and visual, applies runtime-config options and input, and
    /// adds the local UI entities: countdown, move and tap markers, serve prompts and the service
    /// indicator.
    /// </summary>
    private GameEntity CreateLocalPlayer(PlayerGameplayProfile profile, GameLoop gameLoop,
        SceneViewController gameplayVc, Contexts contexts,
        GameplayConfig config, GameplayCamera gameplayCamera, List<GameObject> destructionPool) {
        var playerEntity = CreateBasePlayer(profile, contexts);
        var playerVM = CreateCharacterVisual(profile);
        playerEntity.AddRootTransform(playerVM.transform);
        playerEntity.AddCharacterVisual(playerVM, 1f, Vector2.zero);
        destructionPool.Add(playerVM.gameObject);
        var playerReferee = _gameplayAssetsFactory.CreateRefereeMessageView();
        playerReferee.GetComponent<FollowTransformPosition>().Target = playerVM.transform;
        playerEntity.AddRefereeMessageViewVisual(playerReferee);
        destructionPool.Add(playerReferee.gameObject);
        playerEntity.AddInterpolation(0.2f);

        playerEntity.isLocal = true;
        playerEntity.isClockable = true;
        playerEntity.isLocalPlayer = true;
        playerEntity.isCameraPlayer = true;
        playerEntity.isCameraAnchor = true;

        // The handicapped reach and power dump flags come straight from the runtime configurator.
        playerEntity.isHandicappedReach = _runtimeConfig.HandicappedReach();
        playerEntity.isPowerDump = _runtimeConfig.MultiplyBallPowerWithScore();

        _runtimeConfig.AddErrorComponentToPlayer(playerEntity);
        _runtimeConfig.AddGaussianErrorTypeToPlayer(playerEntity);

        // The entity is fresh from CreateBasePlayer, which never adds RandomPolarInputType, so
        // only the runtime configurator calls above can enable this block.
        if (playerEntity.hasRandomPolarInputType) {
            var polarNetEntity = contexts.game.CreateEntity();
            var polarNetVisual = _gameplayAssetsFactory.CreateRandomPolarNetVisual();
            polarNetEntity.AddVisibility(polarNetVisual.gameObject, false);
            polarNetEntity.AddRandomPolarNetVisual(profile.Id, polarNetVisual, false, Vector3.zero, Vector3.zero,
                false, false);
            polarNetEntity.AddRootTransform(polarNetVisual.transform);
            destructionPool.Add(polarNetVisual.gameObject);
            polarNetEntity.AddTarget(profile.Id);
            if (playerEntity.isRandomPolarSwipeSpeed)
                polarNetEntity.isRandomPolarShrinkAnimation = true;
            
            // The intersection error is enabled only while the highest unlocked tour number is 1
            // or lower.
            playerEntity.isRandomPolarIntersectionError =
                ((IMetagamePlayerCacheReadonly)_playerCache).HighestUnlockedTour(_tourConfig).TourNumber <= 1;
        }

        // With the raw deck option, attributes come from the raw equipped-item stats and replace
        // the converted profile attributes CreateBasePlayer added.
        if (_runtimeConfig.RawPlayerDeck()) {
            var attributesFactory =
                new GameplayAttributesFactory(_gameplayParametersFactory.CreateCharacterCurveParameters());
            var attributesComponent =
                attributesFactory.Convert(new PhysicsAggregator(_itemsConfig).RawPlayerAttributes(profile.EquippedItems));
            playerEntity.ReplaceGameplayAttributes(attributesComponent);
        }

        if (_runtimeConfig.ShowTrajectoryDuringSwipe()) {
            playerEntity.isShowTrajectoryDuringSwipe = true;
        }

        // The input UI comes from the runtime configurator and is parented under the gameplay view
        // without keeping its world position.
        var inputUI = _runtimeConfig.AddInputToPlayer(playerEntity, contexts, gameplayCamera.Camera, config, destructionPool);
        inputUI.transform.SetParent(gameplayVc.View().transform, false);
        destructionPool.Add(inputUI.gameObject);
        var countdownTimerView = _gameplayAssetsFactory.CreateCountdownView();
        var countdownTimerEntity = contexts.game.CreateEntity();
        countdownTimerEntity.AddOwner(profile.Id);
        countdownTimerEntity.AddCountdownTimer(countdownTimerView, 0, false);
        // The countdown view lives under the input UI, so it goes with that pooled object.
        countdownTimerView.transform.SetParent(inputUI.gameObject.transform, false);
        var playerVisualInputPosition = _gameplayAssetsFactory.CreateVisualInputPosition();
        var playerVisualInputPositionEntity = contexts.game.CreateEntity();
        playerVisualInputPositionEntity.AddPlayerVisualInputPosition(playerVisualInputPosition);
        playerVisualInputPositionEntity.isValidMoveVisual = true;
        playerVisualInputPositionEntity.playerVisualInputPosition.Visual.TurnOff();
        destructionPool.Add(playerVisualInputPosition.gameObject);
        
        // A second valid-move marker, set up exactly like the first and also turned off at start.
        var playerVisualInputPosition2 = _gameplayAssetsFactory.CreateVisualInputPosition();
        var playerVisualInputPositionEntity2 = contexts.game.CreateEntity();
        playerVisualInputPositionEntity2.AddPlayerVisualInputPosition(playerVisualInputPosition2);
        playerVisualInputPositionEntity2.isValidMoveVisual = true;
        playerVisualInputPositionEntity2.playerVisualInputPosition.Visual.TurnOff();
        destructionPool.Add(playerVisualInputPosition2.gameObject);

        
        var visualMoveInputFeedbackEntity = contexts.game.CreateEntity();
        var visualMoveInputFeedback = _gameplayAssetsFactory.CreateVisualMoveInputFeedback();
        visualMoveInputFeedback.Hide();
        
        visualMoveInputFeedbackEntity.AddMoveInputFeedbackVisual(visualMoveInputFeedback);
        destructionPool.Add(visualMoveInputFeedback.gameObject);
        
        var fakeVisualInputPositionEntity = contexts.game.CreateEntity();
        var fakeVisualVisual = _gameplayAssetsFactory.CreateVisualFakeInputPosition();
        
        fakeVisualInputPositionEntity.AddFakeVisualInputPosition(fakeVisualVisual);
        destructionPool.Add(fakeVisualVisual.gameObject);
        
        var tapToMoveVisualEntity = contexts.game.CreateEntity();
        var tapToMoveGameObject = _gameplayAssetsFactory.CreateTapToMove();
        tapToMoveVisualEntity.AddTapToMoveVisual(tapToMoveGameObject, 0, 0);
        destructionPool.Add(tapToMoveGameObject);
        
        var swipeToServeVisualEntity = contexts.game.CreateEntity();
        var swipeToServe = _gameplayAssetsFactory.CreateSwipeToServe();
        swipeToServeVisualEntity.AddSwipeToServeVisual(swipeToServe, 0, 0);
        destructionPool.Add(swipeToServe.gameObject);
        
        var serviceIndicator = contexts.game.CreateEntity();
        var serviceIndicatorGameObject = _gameplayAssetsFactory.CreateServerIndicator();
        serviceIndicator.AddServiceIndicatorVisual(serviceIndicatorGameObject);
        destructionPool.Add(serviceIndicatorGameObject);
        
        return playerEntity;
    }

    /// <summary>
    /// Adds everything a non-local player needs to be seen: character and referee visuals, a polar
    /// error visual targeted at its id, interpolation and the camera-opponent flag.
    /// </summary>
    private void CreateRemotePlayerVisual(PlayerGameplayProfile profile, GameEntity entity, Contexts contexts, List<GameObject> destructionPool) {
        var playerVM = CreateCharacterVisual(profile);
        entity.AddCharacterVisual(playerVM, 1f, Vector2.zero);
        entity.AddRootTransform(playerVM.transform);
        destructionPool.Add(playerVM.gameObject);
        var playerReferee = _gameplayAssetsFactory.CreateRefereeMessageView();
        playerReferee.GetComponent<FollowTransformPosition>().Target = playerVM.transform;
        entity.AddRefereeMessageViewVisual(playerReferee);
        destructionPool.Add(playerReferee.gameObject);
        var polarEntity = contexts.game.CreateEntity();
        var polarErrorVisual = _gameplayAssetsFactory.CreateOpponentRandomPolarVisual();
        polarEntity.AddTarget(profile.Id);
        polarEntity.AddVisibility(polarErrorVisual.gameObject, false);
        polarEntity.AddRandomPolarVisual(profile.Id, polarErrorVisual, false);
        polarEntity.AddRootTransform(polarErrorVisual.transform);
        destructionPool.Add(polarErrorVisual.gameObject);
        entity.AddInterpolation(0.2f);
        entity.isCameraOpponent = true;
    }

    /// <summary>
    /// The prefab is placed at P0_w and turned to face across z = 0 before its CharacterVisual is
    /// returned.
    /// </summary>
    private CharacterVisual CreateCharacterVisual(PlayerGameplayProfile profile) {
        var playerVisualGO = _itemAssetsFactory.GetCharacterPrefab(GetItemIds(profile));
        playerVisualGO.transform.position = profile.P0_w;
        playerVisualGO.transform.rotation = GetInitialRotationBasedOnInitialPosition(profile.P0_w);
        return playerVisualGO.GetComponent<CharacterVisual>();
    }

    /// <summary>
    /// Copies equipped item ids in order. An empty item list gives an empty array.
    /// </summary>
    private string[] GetItemIds(PlayerGameplayProfile profile) {
        var items = new List<string>();

        foreach (var serverItem in profile.EquippedItems)
            items.Add(serverItem.Id);

        return items.ToArray();
    }

    /// <summary>
    /// The character faces away from the side it stands on. At z = -12 the sign is -1, so it looks
    /// along +z. At z = 15 it looks along -z. Unity's Mathf.Sign returns 1 for 0, so z = 0 looks
    /// along -z.
    /// </summary>
    private Quaternion GetInitialRotationBasedOnInitialPosition(Vector3 initialPosition) {
        return Quaternion.LookRotation(-Mathf.Sign(initialPosition.z) * Vector3.forward);
    }

    /// <summary>
    /// The first Rules argument is the slot CreateOnboardMatchRules fills with pointsToWinGame. It
    /// is 5 for "Tour1" and 7 for any other tour, and the server alternates from a start chosen
    /// with matchData.Seed.
    /// </summary>
    private Rules CreateOnlineRules(MatchData matchData, TennisCourtProperties courtProperties) {
        return new Rules(matchData.TourId == "Tour1" ? 5 : 7,
            new RandomAlternatedServer(matchData.Seed, 0, 0, 0,
                new[] {matchData.P1, matchData.P2}),
            new AdDeuceServeSideRule(), new FixedCourtSideRule(), courtProperties);
    }

    /// <summary>
    /// If fixedServerId matches neither PlayerId, P2 becomes the fixed server. A null fixedServerId
    /// throws on Equals.
    /// </summary>
    private Rules CreateOnboardMatchRules(MatchData matchData, string fixedServerId, int pointsToWinGame,
        TennisCourtProperties courtProperties) {
        var fixedServer = fixedServerId.Equals(matchData.P1.PlayerId) ? matchData.P1 : matchData.P2;
        return new Rules(pointsToWinGame, new FixedServer(fixedServer.Id, fixedServer.Team),
            new AdDeuceServeSideRule(), new FixedCourtSideRule(), courtProperties);
    }

    /// <summary>
    /// Creates the match state with clock, rules, court rect, terrain, and rally counter and score
    /// at zero.
    /// </summary>
    private GameStateEntity CreateGameStateEntity(MatchData matchData, Rules rules,
        TennisCourtProperties courtProperties, CourtTerrainProperties terrainProperties,
        Contexts contexts) {
        var stateEntity = contexts.gameState.CreateEntity();
        stateEntity.isGameState = true;
        stateEntity.AddClock(0);
        stateEntity.AddRules(rules);
        stateEntity.AddCourtProperties(courtProperties.CourtLimitsRect);
        stateEntity.AddCourtTerrain(terrainProperties, terrainProperties.TerminalVelocity,
            terrainProperties.RecoverTimeMultiplier);
        stateEntity.AddRallyCounter(0);
        stateEntity.AddScore(0, 0);
        return stateEntity;
    }

    /// <summary>
    /// The base entity has clock 0, start position, id, team and converted attributes. Speed and
    /// stamina speed both start at CharacterSpeed, and all three stamina values start at Stamina.
    /// An empty name becomes "Opponent". The inbounds and walk-area entities start at Rect.zero.
    /// </summary>
    private GameEntity CreateBasePlayer(PlayerGameplayProfile profile, Contexts contexts) {
        var playerEntity = contexts.game.CreateEntity();
        playerEntity.AddClock(0);
        playerEntity.AddPosition(profile.P0_w);
        playerEntity.AddPlayer(profile.Id, Vector3.zero);
        playerEntity.AddTeam(profile.Team);
        var attributesFactory =
            new GameplayAttributesFactory(_gameplayParametersFactory.CreateCharacterCurveParameters());
        var attributesComponent = attributesFactory.Convert(profile.Attributes);
        playerEntity.AddGameplayAttributes(attributesComponent);
        playerEntity.AddSpeed(attributesComponent.CharacterSpeed);
        playerEntity.AddStaminaSpeed(attributesComponent.CharacterSpeed);
        playerEntity.AddStamina(attributesComponent.Stamina, attributesComponent.Stamina, attributesComponent.Stamina);
        playerEntity.AddName(string.IsNullOrEmpty(profile.Name) ? "Opponent" : profile.Name);
        var inboundsAreaEntity = contexts.gameState.CreateEntity();
        inboundsAreaEntity.AddInboundsArea(profile.Id);
        inboundsAreaEntity.AddRect(Rect.zero);
        var walkAreaEntity = contexts.gameState.CreateEntity();
        walkAreaEntity.AddWalkArea(profile.Id);
        walkAreaEntity.AddRect(Rect.zero);
        return playerEntity;
    }

    /// <summary>
    /// A new ball starts with clock 0 and all five ball score values at zero.
    /// </summary>
    private GameEntity CreateBall(Contexts contexts) {
        var ball = contexts.game.CreateEntity();
        ball.AddBall(0, 0f, 0.034f);
        ball.AddBallScore(0, 0, 0, 0, 0);
        ball.AddClock(0);
        return ball;
    }

    /// <summary>
    /// Positions both profiles for serve 0 of game 0. The player on the first server's team gets
    /// the server position and the other gets the receiver position. The profiles in matchData are
    /// changed in place.
    /// </summary>
    private void SetGameplayProfileInitialPositions(MatchData matchData, Rules rules) {
        var initialServe = 0;
        var initialGame = 0;
        var initialServerTeam = rules.GetServerTeam(initialServe, initialGame);
        matchData.P1.P0_w = matchData.P1.Team == initialServerTeam
            ? rules.GetServerPosition(initialServe, initialGame, matchData.P1.Team)
            : rules.GetServeReceiverPosition(initialServe, initialGame, matchData.P1.Team);
        matchData.P2.P0_w = matchData.P2.Team == initialServerTeam
            ? rules.GetServerPosition(initialServe, initialGame, matchData.P2.Team)
            : rules.GetServeReceiverPosition(initialServe, initialGame, matchData.P2.Team);
    }

    private void AddDebugHUDView(Systems fixedSystems, Contexts contexts, SceneViewController gameplayVc,
        GameplayConfig gameplayConfig) {
    }
}
