/*
 * Module settings asset with separate quality configs for iOS and Android, exposed through a
 * static property that picks one by the running platform.
 */
using BRIBEVEL.Core;
using UnityEngine;

namespace BRIBEVEL.Modules.QualitySettingsModule
{
    public class QualitySettingsData : ModuleData
    {
        [SerializeField]
        [Header("The Id field accepts REGEX")]
        QualitySettings.Config m_iOSConfig;
        [SerializeField]
        QualitySettings.Config m_AndroidConfig;

        static QualitySettingsData m_data;

        public static QualitySettings.Config Config
        {
            get
            {
                // Loaded on first access. The iOS config is handed out on iOS, the Android config otherwise.
                if (m_data == null)
                {
                    m_data = Load<QualitySettingsData>();
                }
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    return m_data.m_iOSConfig;
                }
                return m_data.m_AndroidConfig;
            }
        }

        /// <summary>
        /// Goes through the static Config, so it returns the loaded asset's platform config rather
        /// than this instance's fields. In the editor the Android config is used.
        /// </summary>
        protected override object configObject { get { return Config; } }
    }
}
