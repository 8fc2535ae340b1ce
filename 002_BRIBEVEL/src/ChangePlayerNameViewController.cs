/*
 * Drives the player-name popup by wiring the view's submit and cancel to ChangeName and
 * DismissViewController. When presented, it fills the field from the player cache if a name is
 * cached. On submit it closes on an unchanged name, sends a valid new name through the metagame
 * player client, or makes the view pulse its naming rules. The client is created once, in the
 * constructor, from the factory. ShowErrorPopup builds a localized single-button popup in which
 * both actions dismiss and destroy it, and it does so only while the view is active in the
 * hierarchy.
 */
using System;
using Entitas.VisualDebugging.Unity;
using BRIBEVEL.Modules;
using UI;
using UnityEngine;

public class ChangePlayerNameViewController : ViewControllerImplementation<ChangePlayerNameView>
{
    protected readonly MetagamePlayerClient _metagamePlayerClient;
    protected readonly IMetagamePlayerCacheReadonly _playerCache;
    private readonly Func<IGenericPopupViewController> _createGenericPopup;
    protected ITennisAnalytics _analytics;

    public ChangePlayerNameViewController(MetagameClientFactory clientFactory, IMetagamePlayerCacheReadonly playerCache,
        Func<IGenericPopupViewController> createGenericPopup, ChangePlayerNameView viewPrefab, ITennisAnalytics analytics) : base(viewPrefab)
    {
        _metagamePlayerClient = clientFactory.CreateMetagamePlayerClient();
        _playerCache = playerCache;
        _createGenericPopup = createGenericPopup;
        _analytics = analytics;
        cwb.Setup(ChangeName, DismissViewController);
    }

    public override void Dismiss()
    {
        cwb.gameObject.DestroyGameObject();
    }

    public override void Present()
    {
        // A null or empty cached name leaves the field's existing text as it is.
        if (!string.IsNullOrEmpty(_playerCache.Name))
        {
            cwb.SetupInputField(_playerCache.Name);
       }
    }

    public virtual void ChangeName(string name)
    {           
        // Submitting the unchanged name closes the popup without any client call.
        if (name.Equals(_playerCache.Name))
        {
            DismissViewController();
        }
        else if (ValidateName(name))
        {                
            // Dismissal is passed as the client's completion callback rather than done here, so
            // the popup stays open until the client invokes it.
            _metagamePlayerClient.ChangePlayerName(name, DismissViewController);
        }
        else
        {
            cwb.ReinforceNamingRules();
        }
    }

    protected bool ValidateName(string name)
    {
        bool validName = !string.IsNullOrEmpty(name);
        // Counts UTF-16 characters: "abc" (3) and "abcdefghij" (10) pass, while "ab" (2) and an
        // 11-character name fail.
        bool validLength = 3 <= name.Length && name.Length <= 10;

        return validName & validLength;
    }

    private void ShowErrorPopup()
    {
        if (cwb.gameObject.activeInHierarchy)
        {
            var popup = _createGenericPopup();
            popup.Setup(LocalizationManager.Instance.GetLocalizedString("popup_iap_response_error_title"),
                LocalizationManager.Instance.GetLocalizedString("popup_name_error_description"));
            popup.SetupSingleButton(LocalizationManager.Instance.GetLocalizedString("popup_button_ok"),
                () =>
                {
                    popup.DismissViewController();
                    popup.Destroy();
                }, () =>
                {
                    popup.DismissViewController();
                    popup.Destroy();
                });
            PresentViewController(popup);
        }
    }
}
