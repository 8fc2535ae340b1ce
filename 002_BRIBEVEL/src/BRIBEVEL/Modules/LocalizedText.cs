using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BRIBEVEL.Modules
{
    /// <summary>
    /// Automatically sets text contents based on key (to be used in runtime and editor mode).
    /// This component looks for UnityEngine.UI.Text on its gameobject.
    /// </summary>
    [ExecuteInEditMode]
    public class LocalizedText : MonoBehaviour
    {
        public string key;
        public List<string> parameters;

        #region In-Editor Preview

        string _previewLanguage; // Set in Start/OnEnable
        string _customText; // Custom text (let's not serialize it!)

        /// <summary>
        /// Replaces rather than appends. Calling it twice with "5" leaves ["5"], so one
        /// argument is passed to the format.
        /// </summary>
        public void SetParameters(params string[] parameters)
        {
            this.parameters.Clear();
            foreach (var param in parameters) this.parameters.Add(param);
            UpdateTextContent();
        }

        void OnEnable()
        {
            if (string.IsNullOrEmpty(_previewLanguage)) _previewLanguage = LocalizationManager.Instance.SelectedLanguage;

            UpdateTextContent();
        }

        void Start()
        {
            if (string.IsNullOrEmpty(_previewLanguage)) _previewLanguage = LocalizationManager.Instance.SelectedLanguage;

            _customText = null;
            UpdateTextContent();
        }

        void UpdateTextContent()
        {
            var textComponent = GetComponent<Text>();
            // With no Text component or no key, the current text is left untouched.
            if (textComponent == null || string.IsNullOrEmpty(key)) return;

            textComponent.text = LocalizationManager.Instance.GetLocalizedString(key, parameters.ToArray());
        }

        public void OnLocalizationManagerStringsLoaded()
        {
            if (string.IsNullOrEmpty(_previewLanguage)) _previewLanguage = LocalizationManager.Instance.SelectedLanguage; // Ensuring this for one more time

            _customText = null;
            UpdateTextContent();
        }

        public void OnLocalizationManagerLanguageChanged()
        {
            // Unlike the other handlers, this always overwrites the preview language with the
            // newly selected one.
            _previewLanguage = LocalizationManager.Instance.SelectedLanguage;

            _customText = null;
            UpdateTextContent();
        }
        #endregion
    }
}
