using BRIBEVEL.Core;
using UnityEngine;

namespace BRIBEVEL.Modules.QualitySettingsModule
{
    /// <summary>
    /// Module asset with a quality config per platform. The Id field is documented as accepting a
    /// regular expression.
    /// </summary>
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
                // Loaded on first access. Only the Android config is handed out.
                if (m_data == null)
                {
                    m_data = Load<QualitySettingsData>();
                }
                return m_data.m_AndroidConfig;
            }
        }

        protected override object configObject { get { return Config; } }
    }
}
