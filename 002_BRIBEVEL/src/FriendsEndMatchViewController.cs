/*
 * Implements the end-match controller contract for friend matches by forwarding every call to cwb.
 * It keeps the player cache and the opponent's public id so SetupResults can pick both players'
 * results out of the match-wide table. Calls follow the view's order: Setup, then SetupResults,
 * then Present.
 */
using System.Collections.Generic;
using UI;

public class FriendsEndMatchViewController : UI.ViewControllerImplementation<FriendsEndMatchView>, IEndMatchController {

    #region Variables
    IMetagamePlayerCacheReadonly _playerCache;
    string _opponentPublicId;
    EndMatchPlayerResult _myResult;
    EndMatchPlayerResult _opponentResult;

    ExpressionHandler _expressionHandler;
    #endregion
    
    #region API

    #region Public Methods

    #region Constructor
    /// <summary>
    /// The cache is kept only through its read-only interface.
    /// </summary>
    public FriendsEndMatchViewController (string opponentPublicId, MetagamePlayerCache playerCache, FriendsEndMatchView viewPrefab) : base (viewPrefab) {
        _playerCache = playerCache;
        _opponentPublicId = opponentPublicId;
    }

    #endregion

    #region ViewController
    public override void Present() {
        cwb.Present();
    }

    public override void Dismiss() {
    }
    #endregion
    
    public void Setup (string playerName, string opponentName, UnityEngine.Sprite playerImage, UnityEngine.Sprite opponentImage) {
        cwb.Setup(playerName, opponentName, playerImage, opponentImage);
        // The tap-to-continue prompt starts hidden and appears only when ShowTapToContinue is
        // called.
        cwb.HideTapToContinue();
    }

    public void SetupActions (System.Action exitAction) {
        cwb.SetCallbacks(exitAction);
    }

    public void SetupResults(System.Collections.Generic.IDictionary<string, EndMatchPlayerResult> playerResults, bool displayRematchButton) {
        // Both lookups use the dictionary indexer, so a missing id for either player throws
        // KeyNotFoundException.
        _myResult = playerResults[_playerCache.PublicId];
        _opponentResult = playerResults[_opponentPublicId];
        cwb.SetupResults(_myResult, _opponentResult, displayRematchButton);
    }

    public void ShowTapToContinue () {
        cwb.ShowTapToContinue();
    }

    public ViewController GetViewController() {
        // The controller itself is what the end-match flow presents.
        return this;
    }

    public void SetupExpressionHandler (int publicId, ExpressionHandler expressionHandler, bool isPlayer) {
        cwb.SetupExpressionHandler(publicId, expressionHandler, isPlayer);
    }

    public void ShowEmoji (int publicId, string emojiId) {
        cwb.ShowEmoji(publicId, emojiId);
    }
    
    public void ShowSpeech (int publicId, string speechId) {
        cwb.ShowSpeech(publicId, speechId);
    }
    #endregion
    #endregion

}
