/*
 * Drives the settings screen. Present builds the view with music, sound-effect, sync-provider and
 * language rows, and subscribes to player cache changes to keep the name label current; Dismiss
 * unsubscribes. RefreshButtons sets each sync row's state and gives it a click handler that logs
 * out, synchronises or logs in depending on the provider's state. Synchronize then links the
 * account, offers to recover an existing one through a confirmation popup, or shows an error. A
 * language change or an account recovery stores its result and restarts the game. SetupCallbacks
 * must run before Present, because Setup hands the close action to the view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UI;
using BRIBEVEL.Modules;

public class SettingsViewController : SceneViewControllerImplementation<SettingsView>
{
    /// <summary>
    /// Passed to the view during Setup, so it has to be set before Present.
    /// </summary>
    private Action _closeCallback;

    private ViewControllerFactory _viewControllerFactory;

    private MetagameSyncClient _syncClient;
    private IList<IMetagameSyncProvider> _syncProviders;
    private MetagamePlayerCache _playerCache;
    private App.IAppDelegate _appDelegate;
    private IOverlayMessageDisplayer _messageDisplayer;
    private MetagamePlayerClient _playerClient;

    /// <summary>
    /// Kept parallel to _syncProviders: button i belongs to provider i.
    /// </summary>
    private IList<SettingButtonView> _syncProvidersButtonViews;

    public SettingsViewController(SettingsView viewPrefab,
                                  ViewControllerFactory viewControllerFactory,
                                  MetagameSyncClient syncClient,
                                  IList<IMetagameSyncProvider> syncProviders,
                                  MetagamePlayerCache playerCache,
                                  App.IAppDelegate appDelegate,
                                  IOverlayMessageDisplayer messageDisplayer,
                                  MetagamePlayerClient playerClient) : base(viewPrefab) {
        _playerClient = playerClient;
        _viewControllerFactory = viewControllerFactory;
        _syncClient = syncClient;
        _syncProviders = syncProviders;
        _playerCache = playerCache;
        _appDelegate = appDelegate;
        _messageDisplayer = messageDisplayer;
    }

    public override void Present()
    {
        // Setup adds rows each time it runs, and it runs on every Present.
        Setup();        
        _playerCache.AddCacheObserverCallback(OnPlayerCacheChanged);
    }

    public override void Dismiss()
    {
        // Uses the same method group that Present registered, so that same observer is removed.
        _playerCache.RemoveObserverCallback(OnPlayerCacheChanged);
    }
    
    public void SetupCallbacks(Action closeCallback)
    {        
        _closeCallback = closeCallback;        
    }

    public void ChangePlayerName()
    {      
        ChangePlayerNameViewController vc = _viewControllerFactory.CreateChangePlayerNameViewController();
        PresentViewController(vc);
    }

    /// <summary>
    /// Ignores its argument and reads the name from the held cache instead.
    /// </summary>
    private void OnPlayerCacheChanged(IMetagamePlayerCacheReadonly cache) {
        _view.SetupSettings(_playerCache.Name);
    }

    /// <summary>
    /// Called again after logout, sync and a cancelled recovery. Each call replaces the row
    /// callbacks through SetupCallback rather than adding more.
    /// </summary>
    private void RefreshButtons() {      
        _view.SetupSettings(_playerCache.Name);
        
        // sync accounts (fb, google play or GameCenter)
        for (int i = 0; i < _syncProviders.Count; i++) {                               
            // Relies on Setup having added one row per provider in the same order.
            SettingButtonView syncButtonView = _syncProvidersButtonViews[i];

            IMetagameSyncProvider provider = _syncProviders[i];
            
            // Update button texts and callbacks                        
            if (provider.IsEnabled()) {
                // Only enabled providers get a state and a callback; a disabled provider's row
                // stays hidden. A row counts as connected only when the provider is logged in and
                // the client reports it synced, so a logged-in but unsynced provider shows
                // DISCONNECTED.
                if (provider.IsLogged() && _syncClient.IsSynced(provider.Type)) {
                    syncButtonView.turnOn("CONNECTED");
                } else {                                        
                    syncButtonView.turnOff("DISCONNECTED");
                }

                // sync button callback                
                syncButtonView.SetupCallback(delegate() {                                                    
                    // connected
                    if (provider.IsLogged() && _syncClient.IsSynced(provider.Type))
                    { 
                        // On a connected row, a click logs out if the provider allows it,
                        // otherwise shows a message; either way the rows are then redrawn.
                        if (provider.CanLogout()) {
                            _syncClient.Logout(provider.Type);                            
                        } else {
                            _messageDisplayer.ShowMessage(LocalizationManager.Instance.GetLocalizedString("overlay_logout_message", provider.GetProviderName()));
                        }
                        RefreshButtons();
                        return; 
                    }                

                    // logged but not connected
                    if (provider.IsLogged()) { 
                        Synchronize(provider);
                        return;
                    } 

                    // not logged in
                    _syncClient.Login(provider.Type, () => { Synchronize(provider); }, () => {
                        // The failure path of Login shows the sync error popup; the success path
                        // continues into Synchronize.
                        ShowSyncAccountError(LocalizationManager.Instance.GetLocalizedString("popup_sync_account_title", provider.GetProviderName()),
                                             LocalizationManager.Instance.GetLocalizedString("popup_sync_account_description"));
                    }, null);
                    // For this one provider type, a notice is shown right after the login request,
                    // whatever its outcome.
                    if (provider.Type == MetagameSyncClient.MetagameSyncProviderType.MetagameSyncProviderGameCenter) {
                        _messageDisplayer.ShowMessage(LocalizationManager.Instance.GetLocalizedString("overlay_login_message", provider.GetProviderName()));
                    }
                });
            }                          
        }
    }

    public void DisplayTermsOfService() {        
        Application.OpenURL("https://legal.example/terms_of_service.html");
    }

    public void DisplayPrivacyPolice() {        
        Application.OpenURL("https://legal.example/privacy.html");
    }

    private void Setup() {
        // The view's section list must exist before DisplaySection(0). Rows are then added in this
        // order: music, sound effects, sync providers, language.
        _view.Setup();

        _view.SetupCallbacks(_closeCallback, ChangePlayerName, DisplayTermsOfService, DisplayPrivacyPolice);
        _view.DisplaySection(0);

        // One preferences instance is shared by all the row callbacks below.
        TennisAppPreferences preferences = new TennisAppPreferences();

        // Music button
        SettingButtonView musicBtn = _view.AddButton(LocalizationManager.Instance.GetLocalizedString("settings_music_label"), LocalizationManager.Instance.GetLocalizedString("button_on_label"));

        // The row is created with the on label and then corrected to the stored setting.
        if (preferences.GetMusicEnabled())
        {            
            musicBtn.turnOn(LocalizationManager.Instance.GetLocalizedString("button_on_label"));
        } else {
            musicBtn.turnOff(LocalizationManager.Instance.GetLocalizedString("button_off_label"));
        }
            
        musicBtn.SetupCallback(() => {
            // The row's own flag, not the stored preference, decides which way the toggle goes.
            if (musicBtn.isActive()) {
                musicBtn.turnOff(LocalizationManager.Instance.GetLocalizedString("button_off_label"));
                preferences.DisableMusic();
            } else {
                musicBtn.turnOn(LocalizationManager.Instance.GetLocalizedString("button_on_label"));                
                preferences.EnableMusic();
            }
        });

        // SFX button
        SettingButtonView sfxButton = _view.AddButton(LocalizationManager.Instance.GetLocalizedString("settings_sfx_label"), LocalizationManager.Instance.GetLocalizedString("button_on_label"));

        if (preferences.GetSfxEnabled())
        {            
            sfxButton.turnOn(LocalizationManager.Instance.GetLocalizedString("button_on_label"));
        } else {
            sfxButton.turnOff(LocalizationManager.Instance.GetLocalizedString("button_off_label"));
        }
            
        sfxButton.SetupCallback(() => {
            if (sfxButton.isActive()) {
                sfxButton.turnOff(LocalizationManager.Instance.GetLocalizedString("button_off_label"));
                preferences.DisableSfx();
                // Turning sound effects off also sets Unity's global AudioListener.pause; turning
                // them on clears it.
                AudioListener.pause  = true;
            } else {
                sfxButton.turnOn(LocalizationManager.Instance.GetLocalizedString("button_on_label"));               
                preferences.EnableSfx();
                AudioListener.pause = false;
            }
        });

        _syncProvidersButtonViews = new List<SettingButtonView>(_syncProviders.Count);

        foreach (IMetagameSyncProvider provider in _syncProviders) {            
            // Created with a placeholder label that RefreshButtons replaces for enabled providers;
            // rows of disabled providers are hidden at once.
            SettingButtonView syncButton = _view.AddButton(provider.GetProviderName(), "CONNECTED");
            syncButton.gameObject.SetActive(provider.IsEnabled());
            _syncProvidersButtonViews.Add(syncButton);
        }

        // Languages Button

        List<string> languages = LocalizationManager.Instance.GetAvailableLanguages();
        // The row's text is the current language from preferences, resolved against the available
        // list.
        SettingButtonView languageBtn = _view.AddButton(LocalizationManager.Instance.GetLocalizedString("settings_language_label"), preferences.GetLanguage(languages));

        languageBtn.SetupCallback(() => {
            // A new controller is created on each click and destroyed by its own close callback.
            LanguageSelectionViewController vc = _viewControllerFactory.CreateLanguageSelectionViewController();

            vc.SetCallbacks(delegate(string language) {                
                                preferences.SetLanguage(language);                                
                                // The language is saved before the restart so the restarted game
                                // can read it.
                                _appDelegate.RestartGame();
                            },
                             delegate() {               
                                vc.DismissViewController();
                                vc.Destroy();                                                
                            });               

            // SetCallbacks before Setup is fine, because the confirm button reads the pending
            // action only when clicked.
            vc.Setup(preferences.GetLanguage(languages), languages);
            PresentViewController(vc);  
        });

        // Fills in the sync rows' states and callbacks now that every row exists.
        RefreshButtons();
    }

    private void Synchronize(IMetagameSyncProvider provider) {
        // If the cache already holds an id for this provider, the server is asked which account it
        // belongs to; otherwise the current account is linked to the provider.
        if (!string.IsNullOrEmpty(_playerCache.GetSyncProviderId(provider.Type))) {
            _syncClient.GetAccount(provider.Type, delegate(PlayerRecoveryInfo recoverInfo) {                

                // A non-empty public id that differs from the player's means the provider is tied
                // to another account, so recovery is offered. An empty id shows the already-synced
                // error. The same id means it is already linked, and the rows are just redrawn.
                if (!string.IsNullOrEmpty(recoverInfo.PublicId) && recoverInfo.PublicId != _playerCache.GetPlayer().PublicId) {
                    ShowSyncAccountConfirmation(provider, recoverInfo);
                } else if (string.IsNullOrEmpty(recoverInfo.PublicId)) {
                    ShowSyncAccountError("Sync Account Error", "Current account has already been synced to another " + provider.GetProviderName() + " profile.");
                } else {
                    RefreshButtons();
                }
            }, delegate() {                
                ShowSyncAccountError("Sync Account Error", "An unknown error has occurred. Please try again.");
            }, true);
        }
        else {
            // Sync account
            _syncClient.SyncAccount(provider.Type,
                                    delegate(PlayerRecoveryInfo recoverInfo) {    
                                        // Account sync failed.                                    
                                        ShowSyncAccountConfirmation(provider, recoverInfo);
                                    },
                                    delegate(string name) {                                        
                                        // Successfully synced account.
                                        RefreshButtons();
                                    },
                                    delegate(string name) {
                                        // Account sync failed, but we created a new one
                                        string deviceName = StringFormatter.SanitizeDeviceName(name);

                                        // Example: a sanitised name of 20 characters, for a player
                                        // whose name contains "guest" (case-sensitive), is cut to
                                        // its first 16 characters. An empty sanitised name leaves
                                        // the player name unchanged.
                                        if (deviceName.Length > 0 && _playerCache.Name.Contains("guest")) {
                                            // if guest, change their name to the FB name                                            
                                            _playerClient.ChangePlayerName(deviceName.Substring(0, Mathf.Min(deviceName.Length, 16)), delegate() {

                                            });
                                        }

                                        // Runs right after the rename request, without waiting for
                                        // its empty completion callback.
                                        RefreshButtons();
                                    }, 
                                    delegate() {
                                        // Oh no... This is a problem
                                        ShowSyncAccountError("Sync Account Error", "An unknown error has occurred. Please try again.");
                                    });                                    
        }
    }

    /// <summary>
    /// Asks whether to switch to the existing account found on the provider, showing that account's
    /// name and trophies.
    /// </summary>
    private void ShowSyncAccountConfirmation(IMetagameSyncProvider provider, PlayerRecoveryInfo recoverInfo) {
        IGenericPopupViewController popupVc = _viewControllerFactory.CreateGenericPopupViewController();
        
        popupVc.Setup(LocalizationManager.Instance.GetLocalizedString("popup_old_account_title"),
                       LocalizationManager.Instance.GetLocalizedString("popup_gamecenter_alert_message", recoverInfo.Name, recoverInfo.Trophies));

        popupVc.SetupTwoButtons(LocalizationManager.Instance.GetLocalizedString("popup_button_cancel"), delegate() {
                                    popupVc.DismissViewController();                                    
                                    popupVc.Destroy();

                                    // Cancelling logs out of the provider, so the redrawn row
                                    // shows DISCONNECTED.
                                    _syncClient.Logout(provider.Type);
                                    RefreshButtons(); 
                                    Logger.Log("Reload buttons!");
                                },
                                LocalizationManager.Instance.GetLocalizedString("popup_button_yes"), delegate() {
                                    popupVc.DismissViewController();                                    
                                    popupVc.Destroy();
                                    
                                    // Recovery is requested and the game restarts at once; no
                                    // result is awaited here.
                                    _syncClient.RecoverAccount(provider.Type, recoverInfo.PublicId, recoverInfo.AccessToken);
                                    _appDelegate.RestartGame();
                                });                

        PresentViewController(popupVc);
    }

    /// <summary>
    /// A single-button popup whose only action is to close and destroy itself.
    /// </summary>
    private void ShowSyncAccountError(string title, string message) {
        IGenericPopupViewController popupVc = _viewControllerFactory.CreateGenericPopupViewController();
        
        popupVc.Setup(title, message);

        popupVc.SetupSingleButton(LocalizationManager.Instance.GetLocalizedString("popup_button_ok"), 
                                  delegate() {
                                    popupVc.DismissViewController();                                    
                                    popupVc.Destroy();
                                  }, null);                

        PresentViewController(popupVc);
    }
}
