/*
 * A tour selection screen used during the tutorial whose back action depends on tutorial progress.
 * It keeps its own references to the wireframe, the view controller factory and the gameplay
 * tutorial client so PressedBack can create and present the next screen.
 */
using UnityEngine;
using UI;

public class TutorialTourSelectionViewController : TourSelectionViewController
{
    private SceneWireframe _wireframe;
    private ViewControllerFactory _viewControllerFactory;
    private GameplayTutorialClient _gameplayTutorial;

    public TutorialTourSelectionViewController(TourSelectionView viewPrefab, ViewControllerFactory viewControllerFactory, PracticeFactory practiceFactory, IMetagamePlayerCacheReadonly playerCache, IMetagamePlayerShopCacheReadonly playerShopCache, IPlayerInventoryCacheReadonly inventoryCache, MetagameTourConfig tourConfig, ItemConfigCollection itemConfigs, TourAssetsCollection tourAssetsCollection, SceneWireframe wireframe, ITennisAnalytics analytics, TennisAds ads, AsyncLoader asyncLoader, CoroutineWrapper coroutineWrapper, GameplayTutorialClient gameplayTutorial, IAssetBundleLibrary library) : base(viewPrefab, viewControllerFactory, practiceFactory, playerCache, playerShopCache, inventoryCache, tourConfig, itemConfigs, tourAssetsCollection, wireframe, analytics, ads, asyncLoader, coroutineWrapper, library)
    {
        _wireframe = wireframe;
        _viewControllerFactory = viewControllerFactory;
        _gameplayTutorial = gameplayTutorial;
    }

    /// <summary>
    /// Replaces the base back behaviour. When the current tutorial is FINISHED it presents the
    /// regular main hub. In any other state it presents the tutorial main hub instead.
    /// </summary>
    public override void PressedBack()
    {
        if (_gameplayTutorial.GetCurrentTutorial() == Tutorials.FINISHED)
        {
            MainHubViewController vc = _viewControllerFactory.CreateMainHubViewController();
            _wireframe.PresentViewController(vc);
        }
        else
        {
            TutorialMainHubViewController vc = _viewControllerFactory.CreateTutorialMainHubViewController();
            _wireframe.PresentViewController(vc);

        }
    }
}
