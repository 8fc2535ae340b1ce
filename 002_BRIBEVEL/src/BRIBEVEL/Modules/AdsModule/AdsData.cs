/*
 * Exposes the serialized Ads.AdsConfig through a static Config property that loads the AdsData
 * asset once and caches it. configObject hands that same config to the ModuleData base.
 */
namespace BRIBEVEL.Modules.AdsModule
{
    using UnityEngine;

    public class AdsData : ModuleData
    {
        [SerializeField]
        private Ads.AdsConfig adsConfig;

        private static AdsData m_data;

        protected override object configObject => Config;
        
        public static Ads.AdsConfig Config
        {
            get
            {
                if (m_data == null)
                {
                    m_data = Load<AdsData>();
                }
                return m_data.adsConfig;
            }
        }
    }
}
