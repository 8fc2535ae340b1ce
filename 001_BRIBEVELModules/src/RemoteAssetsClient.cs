/*
 * Bridges Unity code to a native remote-assets library through one lazily created instance. Each
 * localization request packs its managed callbacks into a CallbackData and pins it with a
 * GCHandle. The handle is kept in _callbacks and passed to the native side as userData. Static
 * trampolines turn that pointer back into the callbacks when the library calls in. Terminate frees
 * all pending handles and nulls the set, so Initialize must run again before further requests.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AOT;
using UnityEngine;

namespace BRIBEVEL.Modules
{
    public class RemoteAssetsClient
    {
        public enum HttpReturnCode : int
        {
            /// <summary>
            /// The int values travel through the native callbacks' rc argument, so each member's
            /// number has to match the library's codes.
            /// </summary>
            Ok = 0,
            ResourceNotFound = 1,
            Unauthorized = 2,
            CouldNotResolveHost = 3,
            NoDownloadNeeded = 4,
            Timeout = 5,
            UserCancel = 6,
            Internal = 7
        }

        // Callback types
        public delegate void OnCompleteCallback(string file, string lang, HttpReturnCode rc);
        public delegate bool OnInfoCallback(string lang, string jsonMetadata);

        // Native callback types
        private delegate void NativeOnCompleteCallback(string file, string language, HttpReturnCode rc, IntPtr userData);
        private delegate bool NativeOnInfoCallback(string lang, string jsonMetadata, IntPtr userData);
        private delegate void LogFunction(int level, string msg);

        // User data holding the callbacks
        private struct CallbackData
        {
            public readonly OnCompleteCallback CompleteCb;
            public readonly OnInfoCallback InfoCb;

            public CallbackData(OnCompleteCallback completeCb, OnInfoCallback infoCb)
            {
                CompleteCb = completeCb;
                InfoCb = infoCb;
            }
        }

        private static RemoteAssetsClient _instance;
        /// <summary>
        /// Created on first access; the static trampolines reach the handle set through _instance.
        /// </summary>
        public static RemoteAssetsClient Instance => _instance ?? (_instance = new RemoteAssetsClient());

        /// <summary>
        /// Pins the CallbackData of every request whose completion callback has not yet run, so
        /// Terminate can release them.
        /// </summary>
        private HashSet<GCHandle> _callbacks;

        private const string LibName = "libremote_assets_client";

        // The native library calls these back from its threads after the call that handed them on:
        // kept here, the runtime does not collect them meanwhile.
        private static readonly NativeOnCompleteCallback OnCompleteNative = OnComplete;
        private static readonly NativeOnInfoCallback OnInfoNative = OnInfo;
        private static readonly LogFunction DefaultLogFunctionNative = DefaultLogFunction;

        #region Native

        [DllImport(LibName, EntryPoint = "bribevel_ra_SetLogFunction")]
        private static extern void NativeSetLogFunction(LogFunction fn);

        [DllImport(LibName, EntryPoint = "bribevel_ra_Initialize")]
        private static extern void NativeInitialize(string projectName, long buildNumber, string serverUrl);

        [DllImport(LibName, EntryPoint = "bribevel_ra_Terminate")]
        private static extern void NativeTerminate();

        [DllImport(LibName, EntryPoint = "bribevel_ra_AddLocalizationRequest")]
        private static extern void NativeAddLocalizationRequest(string writablePath, string[] languages, int size, NativeOnCompleteCallback completeCb, NativeOnInfoCallback infoCb, IntPtr userData);

        #endregion

        private RemoteAssetsClient()
        {
            _callbacks = new HashSet<GCHandle>();
        }

        public void Initialize(string projectName, long buildNumber, string serverUrl)
        {
            if (_callbacks == null)
            {
                // Recreates the set that Terminate nulled, so requests work again after a restart.
                _callbacks = new HashSet<GCHandle>();
            }

            // The log function is installed before native initialization, so the library already
            // has it while starting.
            NativeSetLogFunction(DefaultLogFunctionNative);
            NativeInitialize(projectName, buildNumber, serverUrl);
        }

        public void Terminate()
        {
            foreach (var handle in _callbacks)
            {
                handle.Free();
            }

            _callbacks.Clear();
            // Later requests need Initialize first, or _callbacks.Add has no set to add to.
            _callbacks = null;

            NativeTerminate();
        }

        [MonoPInvokeCallback(typeof(NativeOnCompleteCallback))]
        private static void OnComplete(string file, string language, HttpReturnCode httpRc, IntPtr userData)
        {
            var handle = GCHandle.FromIntPtr(userData);
            var usrData = (CallbackData)handle.Target;

            usrData.CompleteCb(file, language, httpRc);

            // Completion is the last call for a request, so its handle is unregistered and freed
            // here, once CompleteCb has returned.
            _instance._callbacks.Remove(handle);
            handle.Free();
        }

        [MonoPInvokeCallback(typeof(NativeOnInfoCallback))]
        private static bool OnInfo(string lang, string metadata, IntPtr userData)
        {
            // OnInfo leaves the handle allocated, because the completion callback for the same
            // request still needs it.
            var handle = GCHandle.FromIntPtr(userData);
            var usrData = (CallbackData)handle.Target;

            // InfoCb is set here, because OnInfoNative is passed only when the caller gave an info
            // callback.
            return usrData.InfoCb(lang, metadata);
        }

        public void AddLocalizationRequest(string writablePath, string[] languages, OnCompleteCallback completeCb,
            OnInfoCallback infoCb = null)
        {
            var usrData = new CallbackData(completeCb, infoCb);
            var handle = GCHandle.Alloc(usrData);

            _callbacks.Add(handle);

            // The array length is passed separately, since the native side receives only the bare
            // array; a null infoCb sends no info trampoline.
            NativeAddLocalizationRequest(writablePath, languages, languages.Length, OnCompleteNative,
                infoCb != null ? OnInfoNative : null, GCHandle.ToIntPtr(handle));
        }

        [MonoPInvokeCallback(typeof(LogFunction))]
        private static void DefaultLogFunction(int severity, string msg)
        {
            // Severity 2 or higher goes to LogError, for example 3; 0 or 1 goes to Log.
            if (severity >= 2)
            {
                Debug.LogError(msg);
            }
            else
            {
                Debug.Log(msg);
            }
        }
    }
}
