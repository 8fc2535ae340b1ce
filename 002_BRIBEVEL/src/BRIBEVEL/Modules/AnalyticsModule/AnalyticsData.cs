/*
 * Serialized settings for the analytics module: platform keys, an iOS log level limited in the
 * inspector to 0–5, and a list of named loggers, each with an enable flag. Data loads the asset
 * once and caches it, and Key returns the Android key.
 */
namespace BRIBEVEL.Modules.AnalyticsModule
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class AnalyticsData : ModuleData
    {
        public string AndroidKey;
        public string iOSKey;

        [Range(0, 5), Header("0 = no log; 5 = verbose")]
        public int iOSLogLevel = 3;

        [Serializable]
        public class AnalyticsLogger
        {
            public string Logger;
            public bool Enable;
        }

        public List<AnalyticsLogger> AvailableAnalyticsLoggers;
        
        public static string Key
        {
            get { return Data.AndroidKey;}
        }

        private static AnalyticsData m_data;
        public static AnalyticsData Data
        {
            get
            {
                if (m_data == null)
                {
                    m_data = Load<AnalyticsData>();
                }
                return m_data;
            }
        }
    }
}
