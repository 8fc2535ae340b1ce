/*
 * Top-level settings canvas. It keeps a list of section objects and shows one at a time through
 * DisplaySection. It forwards the player name, callbacks and new rows to the SettingsSectionView
 * on its single section. Setup must run before DisplaySection because Setup creates the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UI;

public class SettingsView : CanvasView
{
    [SerializeField]
    private GameObject _SettingsSection;

    private Action _closeCallback;

    private List<GameObject> _sectionsList;

    public void Setup() {
        // Recreated on each call, so calling Setup again does not pile up duplicate entries.
        _sectionsList = new List<GameObject>();
        _sectionsList.Add(_SettingsSection);
    }

    public void SetupSettings(string playerName) {
        _SettingsSection.GetComponent<SettingsSectionView>().Setup(playerName);
    }

    public void SetupCallbacks(Action closeCallback, Action changePlayerName, Action displayTermsOfService, Action displayPrivacyPolice)
    {
        _closeCallback = closeCallback;        
        _SettingsSection.GetComponent<SettingsSectionView>().SetupCallbacks(changePlayerName, displayTermsOfService, displayPrivacyPolice);
    }

    public SettingButtonView AddButton(string functionName, string buttonText) {
        return _SettingsSection.GetComponent<SettingsSectionView>().AddButton(functionName, buttonText);
    }

    public void CloseButtonClicked()
    {
        _closeCallback();
    }

    /// <summary>
    /// Hides every section first so exactly one is active; sectionNumber must be a valid index, and
    /// with one section only 0 works.
    /// </summary>
    public void DisplaySection(int sectionNumber) {
        HideAllSections();

        _sectionsList[sectionNumber].SetActive(true);
    }

    private void HideAllSections() {
        foreach (GameObject section in _sectionsList) {                
            section.SetActive(false);
        }
    }    
}
