/*
 * Sends periodic performance figures from the Advanced FPS Counter as a "performanceReport" event
 * through a Monitor. The static members act on GameMonitor.Instance, which holds a gameplay flag
 * that callers set and that each report includes. PerformanceReporter loops forever: it waits the
 * report interval, refreshes the FPS and memory counters, fills one reused parameter dictionary,
 * logs it, and then resets the FPS average and min/max so the next report covers only the next
 * window.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using CodeStage.AdvancedFPSCounter;

namespace BRIBEVEL.Modules
{
    public class GameMonitor : AutoCreateManager<GameMonitor>
    {
        /// <summary> performance report interval in seconds </summary>
        private static float _performanceReportInterval = 120f;
        
        private static bool _gameInitialized = false;

        /// <summary>
        /// Monitor.LogEvent sends each report as "&lt;monitor id&gt;.performanceReport". The
        /// monitor's default parameters are merged in, and report values win when keys clash.
        /// </summary>
        private Monitor logger;

        private bool isGameplay;
        
        public static void GameInitialized()
        {
            GameMonitor.Instance.MarkGameAsInitialized();
        }

        /// <summary>
        /// Write-only. The flag is sent as "True" or "False" in the next report.
        /// </summary>
        public static bool IsGameplay
        {
            set
            {
                GameMonitor.Instance.isGameplay = value;
            }
        }

        /// <summary>
        /// Unity calls this once at startup, after the first scene has loaded.
        /// </summary>
        [RuntimeInitializeOnLoadMethod]
        static void InitializeOnLoadMethod()
        {
            GameMonitor.Initialize();
        }

        private static void Initialize()
        {

        }

        protected override void Awake()
        {
            // The base class runs first, before this class's own setup.
            base.Awake();
            InitializeGameMonitor();
        }

        void InitializeGameMonitor()
        {
        }

        void MarkGameAsInitialized()
        {
        }

        /// <summary>
        /// Reports performance metrics at an interval.
        /// </summary>
        IEnumerator PerformanceReporter() 
        {
            // The same dictionary is reused for every report. If the current min or max FPS is
            // negative, its key is skipped and the value from an earlier report stays in the
            // event.
            var parameters = new Dictionary<string, string>();

            while (true) 
            {
                //Wait for the interval
                yield return new WaitForSeconds(_performanceReportInterval);

                // if the fps tracker isn't ready yet, wait a frame
                if (AFPSCounter.Instance == null) { yield return null; }

                AFPSCounter.Instance.fpsCounter.Refresh();
                AFPSCounter.Instance.memoryCounter.Refresh();

                // fps stats logging
                parameters["fps"] = string.Format(  "{0}",
                    AFPSCounter.Instance.fpsCounter.LastAverageValue);
                if (AFPSCounter.Instance.fpsCounter.LastMaximumValue >= 0)
                    parameters["maxFps"] = string.Format(  "{0}",
                        AFPSCounter.Instance.fpsCounter.LastMaximumValue);
                if (AFPSCounter.Instance.fpsCounter.LastMinimumValue >= 0)
                    parameters["minFps"] = string.Format(  "{0}",
                        AFPSCounter.Instance.fpsCounter.LastMinimumValue);

                // mem logging
                long memAllocValue = AFPSCounter.Instance.memoryCounter.LastAllocatedValue + 
                                     AFPSCounter.Instance.memoryCounter.LastMonoValue;
                long memTotalValue = AFPSCounter.Instance.memoryCounter.LastTotalValue;
                // Example: allocated 200 plus mono 56 over a total of 1024 gives 256 / 1024 × 100
                // = 25. The division is done in float, so a total of zero gives infinity or NaN
                // instead of throwing.
                float memUtil = 100f * memAllocValue / memTotalValue;

                // N2 gives two decimals with group separators, so 25 is sent as "25.00" and 1024
                // as "1,024.00".
                parameters["mem"] = string.Format("{0:N2}", memUtil);
                parameters["memAlloc"] =string.Format("{0:N2}", memAllocValue);
                parameters["memTotal"] = string.Format("{0:N2}", memTotalValue);

                // is a gameplay scene
                parameters["isGameplay"] = isGameplay.ToString();

                logger.LogEvent("performanceReport", parameters);

                // Reset fps counter
                AFPSCounter.Instance.fpsCounter.ResetAverage();
                // Resetting after the event is logged means the next average, minimum and maximum
                // cover only the next interval.
                AFPSCounter.Instance.fpsCounter.ResetMinMax(false);
            }
        }
    }
}
