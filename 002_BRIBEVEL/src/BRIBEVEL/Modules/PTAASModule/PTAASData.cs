/*
 * Module settings asset holding the iOS log level. It is loaded once through Load on the first
 * read of Data and reused afterwards.
 */
using UnityEngine;

namespace BRIBEVEL.Modules.PTAASModule
{
    public class PTAASData : ModuleData
    {
        private static PTAASData m_data;
        public static PTAASData Data
        {
            get
            {
                if (m_data == null)
                {
                    m_data = Load<PTAASData>();
                }
                return m_data;
            }
        }

        [Header("0 = no log; 5 = verbose")]
        [Range(0, 5)]
        public int iOSLogLevel = 3;
    }
}
