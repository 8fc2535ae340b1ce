/*
 * Decides when to ask the player for a rating and builds the popup that asks. ShouldPresentRating
 * checks the cached win count against two fixed thresholds and three persisted flags.
 * CreateAndSetupRatingViewController builds a Yes/No popup and logs that it was shown. It also
 * marks the prompt as presented before returning. Choosing Yes records that a review was made and
 * opens Defines.ratingUrl. All three flags live in PlayerPrefs, so each prompt is shown at most
 * once across sessions.
 */
using UnityEngine;
using BRIBEVEL.Modules;

public class Rating
{
    private IMetagamePlayerCacheReadonly _playerCache;
    private ViewControllerFactory _viewControllerFactory;
    private ITennisAnalytics _analytics;

    /// <summary>
    /// In-memory copies of the PlayerPrefs flags, loaded in the constructor and updated together
    /// with their stored values.
    /// </summary>
    private bool _presentedFirstRating = false;
    private bool _presentedSecondRating = false;
    private bool _madeFirstReview = false;

    static private string presentedFirstRatingKey = "presented_first_rating";
    static private string presentedSecondRatingKey = "presented_second_rating";
    static private string madeFirstReviewKey = "made_first_review";

    /// <summary>
    /// Win counts that trigger each prompt. ShouldPresentRating tests them with equality, so a
    /// prompt appears only while Wins is exactly 2 or exactly 10.
    /// </summary>
    private int firstRatingWins = 2;
    private int secondRatingWins = 10;

    public Rating (IMetagamePlayerCacheReadonly playerCache, ViewControllerFactory viewControllerFactory, ITennisAnalytics analytics)
    {
        this._playerCache = playerCache;
        this._viewControllerFactory = viewControllerFactory;

        this._presentedFirstRating = PlayerPrefs.GetInt (presentedFirstRatingKey, 0) > 0;
        this._presentedSecondRating = PlayerPrefs.GetInt (presentedSecondRatingKey, 0) > 0;
        this._madeFirstReview = PlayerPrefs.GetInt (madeFirstReviewKey, 0) > 0;
        this._analytics = analytics;
    }

    /// <summary>
    /// At 10 wins, a player who chose Yes at 2 wins is not asked again, because _madeFirstReview
    /// blocks the second prompt. A player who chose No at 2 wins is asked again, as long as the
    /// second flag is unset.
    /// </summary>
    public bool ShouldPresentRating()
    {
        var result = false;

        if (_playerCache.Wins == firstRatingWins && !_presentedFirstRating)
        {
            result = true;
        }

        if (_playerCache.Wins == secondRatingWins && !_presentedSecondRating && !_madeFirstReview)
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// The show event is logged and the presented flags are set while the popup is built, so they
    /// are set even if the caller never displays it.
    /// </summary>
    public IGenericPopupViewController CreateAndSetupRatingViewController()
    {
        IGenericPopupViewController ratingPopupVc = _viewControllerFactory.CreateGenericPopupViewController();

        ratingPopupVc.Setup(LocalizationManager.Instance.GetLocalizedString("popup_rating_title"),
                            LocalizationManager.Instance.GetLocalizedString("popup_rating_description"));

        ratingPopupVc.SetupTwoButtons(LocalizationManager.Instance.GetLocalizedString("popup_button_no"),
                                      () =>
                                      {
            // No: logs a declined click, then dismisses and destroys the popup.
            _analytics.ClickedRatingPopUp(false);
            ratingPopupVc.DismissViewController ();
            ratingPopupVc.Destroy();
        },
                                      LocalizationManager.Instance.GetLocalizedString("popup_button_yes"),
                                      () =>
                                      {
            // Yes: same teardown, then records the review so the 10-win prompt is skipped, then
            // opens the rating URL.
            _analytics.ClickedRatingPopUp(true);
            ratingPopupVc.DismissViewController();
            ratingPopupVc.Destroy();

            MadeReview();
            
            GoToRealRating ();
        });

        _analytics.ShowRatingPopUp("Main Menu", _playerCache.Wins);
        
        PresentedRating ();

        return ratingPopupVc;
    }

    private void GoToRealRating()
    {
        Application.OpenURL (Defines.ratingUrl);
    }

    /// <summary>
    /// Uses &gt;= rather than ==, so a popup built at 10 wins sets both flags at once.
    /// </summary>
    private void PresentedRating()
    {
        if (_playerCache.Wins >= firstRatingWins) 
        {
            _presentedFirstRating = true;
            PlayerPrefs.SetInt (presentedFirstRatingKey, 1);
            PlayerPrefs.Save ();
        }

        if (_playerCache.Wins >= secondRatingWins) 
        {
            _presentedSecondRating = true;
            PlayerPrefs.SetInt (presentedSecondRatingKey, 1);
            PlayerPrefs.Save ();
        }
    }

    private void MadeReview()
    {
        _madeFirstReview = true;
        PlayerPrefs.SetInt (madeFirstReviewKey, 1);
        PlayerPrefs.Save ();
    }
}
