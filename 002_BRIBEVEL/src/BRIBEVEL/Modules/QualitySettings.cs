/*
 * Sets Unity's quality level from a saved player choice, or else from remote-config regex maps of
 * device model and GPU name, with the config's default as a fallback. The level is applied once
 * after scene load and again on every remote config change.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using UnityEngine;

namespace BRIBEVEL.Modules
{
	public static class QualitySettings
	{
		#region Types

        [Serializable]
        public class QualityMap
        {
            public string Id;
            public int Quality;
        }

        [Serializable]
        public class Config
        {
            public int defaultQuality;
            public List<QualityMap> deviceMapping;
            public List<QualityMap> graphicDeviceMapping;
        }

		#endregion

        #region Properties

        private const string tagQualityLevel = "QualitySettings.Level";
        private const string remoteConfigRoot = "BRIBEVELQualitySettings";

        private static Config QualityConfig
        {
            // Read again on each access, so a remote change to the mapping takes effect on the
            // next UpdateQuality.
            get { return RemoteConfig.Get<Config>(remoteConfigRoot, QualitySettingsModule.QualitySettingsData.Config); }
        }

        private static int QualityLevel
        {
            get { return PlayerPrefs.HasKey(tagQualityLevel) ? PlayerPrefs.GetInt(tagQualityLevel) : QualityConfig.defaultQuality; }
            // Persists the chosen level and applies it immediately. The saved key then overrides
            // auto-detection until AutoDetectQualityLevel removes it.
            set
            {
                PlayerPrefs.SetInt(tagQualityLevel, value);
                PlayerPrefs.Save();
                UpdateQuality();
            }
        }

		#endregion

		#region Public API

        public static void SetQualityLevel(int level)
        {
            QualityLevel = level;
        }

        /// <summary>
        /// Deleting the saved level makes UpdateQuality fall back to the device and GPU mappings.
        /// </summary>
        public static void AutoDetectQualityLevel()
        {
            PlayerPrefs.DeleteKey(tagQualityLevel);
            PlayerPrefs.Save();
            UpdateQuality();
        }

		#endregion
        
        #region Internals

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        private static void InitializeOnLoadMethod()
        {
            Initialize();
        }

        private static void Initialize()
        {
            RemoteConfig.Changed += RemoteConfigChanged;
            UpdateQuality();
        }

        private static void RemoteConfigChanged()
        {
            UpdateQuality();
        }

        private static void UpdateQuality()
        {
            Config config = QualityConfig;

            var level = config.defaultQuality;

            if (PlayerPrefs.HasKey(tagQualityLevel))
            {
                level = QualityLevel;
            }
            else
            {
                string deviceModel = string.Empty;
                deviceModel = SystemInfo.deviceModel;

                bool found = false;
                // The device model is matched first against each entry's Id, a regular expression;
                // the first matching entry wins.
                if (!string.IsNullOrEmpty(deviceModel) && config.deviceMapping != null)
                {
                    foreach (var m in config.deviceMapping)
                    {
                        if (Regex.IsMatch(deviceModel, m.Id))
                        {
                            level = m.Quality;
                            found = true;
                            break;
                        }
                    }
                }

                // The GPU name is checked only when no model pattern matched. For example, an Id
                // of "Adreno.*" matches a GPU named "Adreno (TM) 640". If neither list matches,
                // defaultQuality stays.
                if (!found && config.graphicDeviceMapping != null)
                {
                    var graphicDevice = SystemInfo.graphicsDeviceName;
                    foreach (var g in config.graphicDeviceMapping)
                    {
                        if (Regex.IsMatch(graphicDevice, g.Id))
                        {
                            level = g.Quality;
                            found = true;
                            break;
                        }
                    }
                }
            }
            
			// Passing true also applies the expensive changes, such as anti-aliasing, when the
			// level switches.
			UnityEngine.QualitySettings.SetQualityLevel(level, true);
        }

        #endregion
    }
}
