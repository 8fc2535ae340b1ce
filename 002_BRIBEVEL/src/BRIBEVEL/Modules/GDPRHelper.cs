using BRIBEVEL;
using BRIBEVEL.Modules.GDPRHelperModule;

namespace BRIBEVEL.Modules
{
    /// <summary>
    /// Singleton helper around the Android consent binding; every public call forwards to that
    /// binding.
    /// </summary>
    public class GDPRHelper : AutoCreateManager<GDPRHelper>
    {
        public enum GDPRConsentStatus
        {
            ConsentUnknown = 0,
            ConsentNotApplicable = 1,
            ConsentGranted = 2,
            ConsentNotGranted = 3
        }

        /// <summary>
        /// This event gets triggered if the consent status of the user has been updated by the user input. 
        ///
        /// Usually, this is called if the user has selected an option () that involves an interaction with the server. A consent status (like fallback or unknown) that can already be resolved
        /// within this SDK doesn't trigger this event.
        /// </summary>
        public static event System.Action<GDPRConsentStatus> OnConsentResolvedAction;

        /// <summary>
        /// Gets triggered on initializing, after getting an update from the GDPR server
        ///
        /// @NOTE: ONLY call this, if the device is in a country that has to ask for consent
        /// </summary>
        public static event System.Action<bool> OnShouldAskForConsentUpdatedAction;
        
        /// <summary>
        /// Returns true if the module has been initialized from C#
        /// </summary>
        public static bool Initialized { get; private set; }

        /// <summary>
        /// Runs once after the first scene loads, so the helper is ready without any explicit call
        /// from game code.
        /// </summary>
        [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
        private static void InitializeOnLoadMethod()
        {
            GDPRHelper.Initialize();
        }
        /// <summary>
        /// Initialize this helper.
        /// </summary>
        public static void Initialize()
        {
            // Guards against a second call subscribing the forwarding delegates twice, which would
            // raise each event twice.
            if (Initialized )
                return;

            // Creates the manager instance before the native binding starts, so it exists before
            // any callback arrives.
            GDPRHelper.Create();
            
            // Forwards native results to the public event; the null check keeps a result with no
            // subscribers from throwing.
            AndroidGDPRHelperBinding.OnConsentResolvedBindingAction += delegate(GDPRConsentStatus consentResult)
            {
                if (OnConsentResolvedAction != null)
                {
                    OnConsentResolvedAction(consentResult);
                }
            };

            AndroidGDPRHelperBinding.OnShouldAskForConsentUpdatedBindingAction += delegate(bool shouldAskForConsent)
            {
                if (OnShouldAskForConsentUpdatedAction != null)
                {
                    OnShouldAskForConsentUpdatedAction(shouldAskForConsent);
                }
            };
            
            // Native initialization comes last, after both forwarders are attached, so an early
            // callback is not lost.
            AndroidGDPRHelperBinding.Initialize();

            // Set only after everything above succeeds; if an earlier step throws, a later call
            // retries the whole setup.
            Initialized = true;
        }

        /// <summary>
        ///  Returns true, if devices is in a GDPR country and no previous decision happened.
        /// </summary>
        /// <returns></returns>
        public static bool ShouldAskForConsent()
        {
            return AndroidGDPRHelperBinding.ShouldAskForConsent();
        }

        /// <summary>
        /// Call to allow tracking of users and sending ads
        ///
        /// You can of course make your own UI.
        /// </summary>
        public static void GrantConsent()
        {
            AndroidGDPRHelperBinding.GrantConsent();
        }

        /// <summary>
        /// Returns True, if the user is in a GDPR country or is not at the age of consent.
        ///
        /// Use this to determine, if you have to ask for consensus at all.
        /// </summary>
        public static bool UserIsInGDPRCountry()
        {
            return AndroidGDPRHelperBinding.UserIsInGDPRCountry();
        }
        
        /// <summary>
        /// Returns the current status of the users consent.
        /// </summary>
        /// <returns></returns>
        public static GDPRConsentStatus GetCurrentConsentStatus()
        {
            return AndroidGDPRHelperBinding.GetCurrentConsentStatus();
        }
    }

}
