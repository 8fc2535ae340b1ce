/*
 * Shows the player name and holds a container into which setting rows are instantiated from a
 * prefab. Its click handlers forward to the three actions stored by SetupCallbacks, so
 * SetupCallbacks must run before any of them is clicked. AddButton returns the new row so the
 * caller can set its state and callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SettingsSectionView: MonoBehaviour
{
    [SerializeField]
    private Text _playerName;

    [SerializeField]
    private GameObject _settingButtonPrefab;

    [SerializeField]    
    private GameObject _buttonsHolder;

    private Action _changePlayerName;
    private Action _displayTermsOfService;
    private Action _displayPrivacyPolice;

    public void Setup(string playerName) {
        _playerName.text = playerName;
    }

    public void SetupCallbacks(Action changePlayerName, Action displayTermsOfService, Action displayPrivatcyPolice) {        
        _changePlayerName = changePlayerName;
        _displayTermsOfService = displayTermsOfService;
        _displayPrivacyPolice = displayPrivatcyPolice;
    }

    public void ChangePlayerName() {
        _changePlayerName();
    }

    public void TermsOfServiceClicked() {
        _displayTermsOfService();
    }

    public void PrivacyPoliceClicked() {
        _displayPrivacyPolice();
    }

    public SettingButtonView AddButton(string functionName, string buttonText) {
        // Each call adds another row under the holder, and nothing here removes earlier rows.
        GameObject button = GameObject.Instantiate(_settingButtonPrefab, _buttonsHolder.transform);

        button.GetComponent<SettingButtonView>().Setup(functionName, buttonText);
        return button.GetComponent<SettingButtonView>();
    }
}
