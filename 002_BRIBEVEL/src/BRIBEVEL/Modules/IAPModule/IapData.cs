/*
 * Serialized in-app purchase settings: store keys and ids, plus debug item and subscription ids.
 * Data loads the asset on first access and caches it in a static field.
 */
namespace BRIBEVEL.Modules.IAPModule
{
    using System;
    using UnityEngine;
    using static Iap;

    public class IapData : ModuleData
    {
        public string AndroidPublicKey;
        public string XiaomiAppId;
        public string XiaomiAndroidPublicKey;
        public string CafeBazaarAndroidPublicKey;
        [Header("Debug")]
        public string ItemId;
        public string SubscriptionId;
        public string SubscriptionIdUpgrade;
        
        private static IapData m_data;
        public static IapData Data
        {
            get
            {
                if (m_data == null)
                {
                    m_data = Load<IapData>();
                }
                return m_data;
            }
        }
        
        /// <summary>
        /// Unity calls OnValidate when the asset is edited in the editor, so whitespace pasted
        /// around the key is stripped before it is saved.
        /// </summary>
        private void OnValidate()
        {
            AndroidPublicKey = AndroidPublicKey.Trim();
        }
    }
}
