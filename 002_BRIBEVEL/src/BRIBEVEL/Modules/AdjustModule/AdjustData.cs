/*
 * Holds Adjust tokens as serialized module data. The asset is loaded on first access and cached in
 * a static field, and Token reads the Android token field.
 */
namespace BRIBEVEL.Modules.AdjustModule
{
    using UnityEngine;

    public class AdjustData : ModuleData
    {
        [SerializeField]
        private string iOSToken;
        [SerializeField]
        private string AndroidToken;

        private static AdjustData m_data;
        private static AdjustData Data
        {
            get
            {
                if (m_data == null)
                {
                    m_data = Load<AdjustData>();
                }

                return m_data;
            }
        }

        public static string Token => Data.AndroidToken;
    }
}
