/*
 * Connects the game to a Java GDPR consent helper. Initialize gives the auto-created singleton
 * object a fixed name and, outside the editor, creates the Java class handle once and calls its
 * Init with the current activity. The query methods use that handle, so they depend on Initialize
 * having run, and they return fixed answers in the editor. The two public instance methods take
 * string arguments, parse them and raise the matching static events.
 */
namespace BRIBEVEL.Modules.GDPRHelperModule
{
    using System;
    using UnityEngine;
    using BRIBEVEL;
    using GDPRHelper = BRIBEVEL.Modules.GDPRHelper;

    public class AndroidGDPRHelperBinding : AutoCreateManager<AndroidGDPRHelperBinding>
    {
        /// <summary>
        /// Stays null in the editor and before Initialize; the query methods dereference it after
        /// their editor check.
        /// </summary>
        private static AndroidJavaObject GDPRHelperWrapper;

        #region delegates

        public static event Action<GDPRHelper.GDPRConsentStatus> OnConsentResolvedBindingAction;

        public static event Action<bool> OnShouldAskForConsentUpdatedBindingAction;
        
        #endregion
        
        public static void Initialize()
        {
            Instance.name = "AndroidGDPRHelperBinding";
            
            if (UnityEngine.Application.isEditor) return;

            if (GDPRHelperWrapper == null)
            {
                GDPRHelperWrapper = new AndroidJavaClass("com.bribevel.libs.gdpr.unity.GDPRHelperWrapper");
            }
            
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (var unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    GDPRHelperWrapper.CallStatic("Init", unityActivity);
                }
            }
        }
        
        #region Callbacks

        public void OnConsentResolved(string consentResult)
        {
            // The string must hold an integer, which is cast straight to the enum: "1" becomes the
            // member whose value is 1. A non-numeric string makes int.Parse throw before any
            // listener runs.
            GDPRHelper.GDPRConsentStatus status = (GDPRHelper.GDPRConsentStatus)int.Parse(consentResult);
            
            if (OnConsentResolvedBindingAction != null)
                OnConsentResolvedBindingAction(status);
        }

        public void OnShouldAskForConsentUpdated(string shouldAskForConsentString)
        {
            // bool.Parse accepts "true" or "false" in any letter case; any other text throws.
            bool shouldAskForConsent = bool.Parse(shouldAskForConsentString);
            
            if (OnShouldAskForConsentUpdatedBindingAction != null)
                OnShouldAskForConsentUpdatedBindingAction(shouldAskForConsent);
        }

        #endregion

        public static bool ShouldAskForConsent()
        {
            if (UnityEngine.Application.isEditor) return false;

            return GDPRHelperWrapper.CallStatic<bool>("shouldAskForConsent");
        }

        public static void GrantConsent()
        {
            if (UnityEngine.Application.isEditor) return;

            GDPRHelperWrapper.CallStatic("grantConsent");
        }

        public static bool UserIsInGDPRCountry()
        {
            if (UnityEngine.Application.isEditor) return false;

            return GDPRHelperWrapper.CallStatic<bool>("userIsInGDPRCountry");
        }

        public static GDPRHelper.GDPRConsentStatus GetCurrentConsentStatus()
        {
            // The Java int is cast to the enum without a range check, so both sides must agree on
            // the numbering.
            if (UnityEngine.Application.isEditor) return GDPRHelper.GDPRConsentStatus.ConsentUnknown;

            return (GDPRHelper.GDPRConsentStatus) GDPRHelperWrapper.CallStatic<int>("getCurrentConsentStatus");
        }
    }
}
