/*
 * Keeps a per-device record of known A/B tests and merges the tests delivered by remote config
 * into it. It reports the trackable tests to analytics and sends each test's version back to
 * remote config as custom request parameters. Initialize fills in the config, serializer and
 * logger, subscribes ConfigUpdated to the config's Update event, and sends the stored versions.
 * Each update then merges, saves, logs and resends them. A test is disabled by "burning" it, which
 * makes its version negative so it stops being tracked. RegisterTestSaver adds a second serializer
 * that DefaultSerializer.Save mirrors to, and a stored hash tells whether that copy is out of
 * step.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using UnityEngine;

namespace BRIBEVEL.Modules
{
	/// <summary>
	/// # AB TESTS
	/// AB Tests is a module about AB Testing management in BRIBEVEL games.
	///
	/// ## Configuration
	/// ABTest config a set of abtests that the game supports. An example of the structure of this data is the following:
	/// ```json
	///		{"tests":[
	///			{"name":"abtest-1","version":1,"group":"A","state":"control"},
	///			{"name":"abtest-2","version":1,"group":"A"},
	///			{"name":"abtest-3","version":2,"group":"B"},
	///			{"name":"another-abtest","version":1,"group":"PizzaGroup","state":"noanalytics"}
	///		]}
	/// ```
	/// Each test can have a 'state', which is used to describe some script-processing rules:
	/// - 'control' state is to make decisions basend on 'group' property of such test.
	/// - 'noanalytics' state will guarantee that this test won't be reported to Analytics, so Tableau won't be affected.
	///
	/// ## Public API
	/// Tests are always reported to Analytics module as 'ABTestAttribution'.
	/// Have a look at public API docs for more info:
	/// - ABTest.DisableNewTests()
	/// - ABTest.DisableSpecificTest()
	/// - ABTest.RegisterTestSaver(deleg)
	/// </summary>
	public static class ABTest
	{
		[Serializable]
		public class Config
		{
			public Test[] tests;
		}

		[Serializable]
		public class Test
		{
			public string name;
            public string group;
			public int version;
            public string state;

            public bool IsTrackable
            {
                // A test counts as trackable unless its state is "noanalytics" or "finished" or
                // its version is zero or negative, which includes burned tests.
                get { return !"noanalytics".Equals(state) && !"finished".Equals(state) && version > 0; }
            }

            public bool IsFinished
            {
                get { return "finished".Equals(state); }
            }

			public string FormatedGroup
			{
				get
				{
					if (!string.IsNullOrEmpty(group))
					{
						return group;
					}

					return "(undef)";
				}
			}

			/// <summary>
			/// Negates only positive versions, so burning is idempotent: version 3 becomes -3, a
			/// second call leaves -3, and version 0 stays 0.
			/// </summary>
			public void Burn()
			{
				if (version > 0)
					version *= -1;
			}

			public override string ToString()
			{
				// Produces text such as "abtest-1:1=A" or "x:-2=(undef)", which CalculateHash
				// concatenates to fingerprint a test set.
				return string.Format("{0}:{1}={2}", name, version, FormatedGroup);
			}
		}

		public interface IConfig
		{
			Config Get();

			/// <summary>
			/// Occurs when a new configuration is available.
			/// </summary>
			event Action Update;

			/// <summary>
			/// When update is true, the default implementation also forces a remote config refresh
			/// so the new parameters take effect at once.
			/// </summary>
			void AddCustomParameters(NameValueCollection customParameters, bool update);
		}

		public interface ITestSerializer
		{
			void Save(IEnumerable<Test> tests);

			Test[] Load();

			void Clear();
		}

		public interface IAnalyticsLogger
		{
			void LogEvent(string eventId, Dictionary<string, object> parameters);
		}

		private static IConfig config;

		/// <summary>Gets or sets the setter of the remote config test set.</summary>
		private static ITestSerializer remoteTestSerializer;

		/// <summary>
		/// Gets or sets the test saver for local emulation.
		/// </summary>
		private static ITestSerializer localTestSerializer;

		private static IAnalyticsLogger logger;

		/// <summary>
		/// While false, tests seen for the first time in ConfigUpdated are burned as soon as they
		/// are stored.
		/// </summary>
		private static bool updateAllowed = true;

		private const string keyAbTestsDisableForUser = "BRIBEVEL.ABTests.DisableTestsForUser";

		/// <summary>
		/// The flag is persisted in PlayerPrefs, so Initialize restores it on later launches; tests
		/// already stored are left as they are.
		/// </summary>
		public static void DisableNewTests()
		{
			PlayerPrefs.SetInt(keyAbTestsDisableForUser, 1);
			updateAllowed = false;
		}

		/// <summary>
		/// Needs localTestSerializer, so Initialize must have run. An unknown name gets a
		/// placeholder with version 1, which Burn turns into -1. Because ConfigUpdated keeps burned
		/// tests burned, the test stays disabled when the remote copy arrives later.
		/// </summary>
		public static void DisableSpecificTest(string testName)
		{
			var saved = new List<Test>(localTestSerializer.Load());

			var test = saved.Find(t => t.name.Equals(testName));

			if (test == null)
			{
				test = new Test
				{
					name = testName,
					version = 1,
					group = string.Empty
				};
				saved.Add(test);
			}

			test.Burn();

			localTestSerializer.Save(saved);
		}

		public static void RegisterTestSaver(ITestSerializer serializer)
		{
			remoteTestSerializer = serializer;

			var tests = remoteTestSerializer.Load();

			// LastSavedHash is written only when DefaultSerializer.Save mirrors to a registered
			// remote saver; it reads 0 until then. Any difference forces a refresh that uses the
			// remote saver's tests.
			if (DefaultSerializer.LastSavedHash != CalculateHash(tests))
			{
				UpdateRemoteConfig(tests, true);
			}
		}

		[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
		private static void InitializeOnLoadMethod()
		{
			Initialize();
		}

		#region Main Hooks

		/// <summary>
		/// Passing any non-null argument replaces all three dependencies, and those left null then
		/// fall back to the defaults. The automatic call after scene load passes none.
		/// </summary>
		public static void Initialize(IConfig configCustom = null, ITestSerializer testSerializerCustom = null, IAnalyticsLogger loggerCustom = null)
		{
            if (configCustom != null || testSerializerCustom != null || loggerCustom != null)
            {
                config = configCustom;
                localTestSerializer = testSerializerCustom;
                logger = loggerCustom;
            }

			if (config == null)
            {
                config = new DefaultConfig();
            }

			if (localTestSerializer == null)
            {
                localTestSerializer = new DefaultSerializer();
            }

			if (logger == null)
            {
                logger = new DefaultLogger();
            }

			updateAllowed = !PlayerPrefs.HasKey(keyAbTestsDisableForUser);

			config.Update += ConfigUpdated;
			// Sends the stored versions before any remote data arrives, so the config request
			// already carries them.
			UpdateRemoteConfig(localTestSerializer.Load());
		}

        #endregion

		#region Analytics

		/// <summary>
		/// Emits one "ABTestAttribution" event per trackable test; DefaultLogger drops repeats of
		/// identical events.
		/// </summary>
		private static void UpdateAnalytics(IEnumerable<Test> tests)
		{
			foreach (var test in tests)
			{
				if (test.IsTrackable)
				{
					const string eventId = "ABTestAttribution";
                    var parameters = new Dictionary<string, object>
                    {
                        { "name", test.name },
                        { "version", test.version },
                        { "group", test.FormatedGroup }
                    };
					
                    logger.LogEvent(eventId, parameters);
				}
			}
		}

		#endregion

		#region RemoteConfig

		/// <summary>
		/// Each unfinished test becomes a parameter such as "abt[abtest-1]" = "1", and a burned one
		/// sends "-1". A null or empty input still calls AddCustomParameters, with an empty
		/// collection.
		/// </summary>
		private static void UpdateRemoteConfig(IEnumerable<Test> tests, bool forceUpdate = false)
		{
			var loadedTests = new List<Test>();

			if (tests != null)
            {
                loadedTests.AddRange(tests);
            }

			var customParameters = new NameValueCollection();

			foreach (var test in loadedTests)
			{
				if (!test.IsFinished)
				{
					customParameters.Add(string.Format("abt[{0}]", test.name), test.version.ToString());
				}
			}

			config.AddCustomParameters(customParameters, forceUpdate);
		}

		private static void ConfigUpdated()
		{
			var loadedTests = config.Get().tests;

			if (loadedTests != null)
			{
				var knowTests = new List<Test>(localTestSerializer.Load());
				var forceUpdate = false;
                
                foreach (var test in loadedTests)
				{
					// Tests are matched by name only.
					var knowTest = knowTests.Find(t => t.name.Equals(test.name));

					if (knowTest == null)
					{
                        // The remote Test object itself is stored. It is burned after being added,
                        // so the saved record carries the negative version.
                        knowTests.Add(test);
                        
                        if (!updateAllowed)
                        {
                            // Burn if we don't want to keep track of new AB tests
						    test.Burn();
						    // Forces a refresh so remote config is asked again with the burned
						    // version.
						    forceUpdate = true;
                        }
					}
					else
					{
						// Remote values overwrite known ones, but a burned test stays burned.
						var wasBurned = knowTest.version < 0;
						knowTest.version = test.version;
						if (wasBurned)
							knowTest.Burn();
						knowTest.group   = test.group;
                        knowTest.state   = test.state;
					}
				}

				// Saving first makes the merged set persistent before it is logged and sent back
				// as parameters.
				localTestSerializer.Save(knowTests);

				UpdateAnalytics(knowTests);
				UpdateRemoteConfig(knowTests, forceUpdate);
			}
		}

		#endregion

		/// <summary>
		/// Sorting by ordinal name makes the hash independent of list order. For example, tests
		/// b:1=B and a:2=A hash the string "a:2=Ab:1=B".
		/// </summary>
		private static int CalculateHash(IEnumerable<Test> tests)
		{
			var list = new List<Test>(tests);

			list.Sort((t1, t2) => string.CompareOrdinal(t1.name, t2.name));
			return list.Aggregate(string.Empty, (current, test) => current + test).GetHashCode();
		}

		#region Private Classes

		private class DefaultLogger : IAnalyticsLogger
		{
			public void LogEvent(string eventId, Dictionary<string, object> parameters)
			{
				// The key joins the event id and every parameter value, for example
				// "ABTestLogEventABTestAttributionabtest-11A". Each distinct combination is
				// therefore logged once per device, and a new version or group logs again.
				var key = "ABTestLogEvent" + eventId;

				if (parameters != null)
				{
					foreach (var p in parameters.Values)
					{
						key += p;
					}
				}

				if (PlayerPrefs.HasKey(key))
				{
					return;
				}

				PlayerPrefs.SetInt(key, 1);
				Analytics.LogEvent(eventId, parameters);
			}
		}

		private class TestBinder : SerializationBinder
		{
			/// <summary>
			/// Deserialization resolves only Test and Test[]; any other type throws, and Load
			/// catches that and clears the stored data.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				if (typeName == typeof(Test).FullName)
				{
					return typeof(Test);
				}

				if (typeName == typeof(Test[]).FullName)
				{
					return typeof(Test[]);
				}

				throw new SerializationException("Unexpected type: " + typeName);
			}
		}

		private class DefaultSerializer : ITestSerializer
		{
			/// <summary>
			/// Stores the test array as Base64 text of BinaryFormatter output under this
			/// PlayerPrefs key.
			/// </summary>
			private const string keyKnowTests = "ABTest.KnowTests";

			private const string keyLastSavedHash = "BRIBEVEL.ABTests.DefaultSerializer.LastSavedHash";

			/// <summary>
			/// Gets the last remote config test hash that was used in <see cref="Save"/>.
			/// </summary>
			public static int LastSavedHash
			{
				get { return PlayerPrefs.GetInt(keyLastSavedHash, 0); }
			}

            public void Save(IEnumerable<Test> tests)
            {
                using (var stream = new MemoryStream())
                {
                    var binaryFormatter = new BinaryFormatter();
                    binaryFormatter.Serialize(stream, tests.ToArray());

                    var data = Convert.ToBase64String(stream.ToArray());
                    PlayerPrefs.SetString(keyKnowTests, data);
                }

                // The mirror and its hash are written only after RegisterTestSaver has supplied a
                // remote saver.
                if (remoteTestSerializer != null)
                {
                    remoteTestSerializer.Save(tests);

                    var hash = CalculateHash(tests);
                    PlayerPrefs.SetInt(keyLastSavedHash, hash);
                }

                PlayerPrefs.Save();
            }

            public Test[] Load()
            {
                var data = PlayerPrefs.GetString(keyKnowTests, string.Empty);

                if (!string.IsNullOrEmpty(data))
                {
                    try
                    {
                        var tests = Convert.FromBase64String(data);
                        using (var stream = new MemoryStream(tests, 0, tests.Length))
                        {
                            // The stream already wraps these bytes, so Write copies them over
                            // themselves and leaves Position at the end. Resetting it to 0 is what
                            // lets Deserialize read from the start.
                            stream.Write(tests, 0, tests.Length);
                            stream.Position = 0;
                            var binaryFormatter = new BinaryFormatter();
                            binaryFormatter.Binder = new TestBinder();

                            return (Test[])binaryFormatter.Deserialize(stream);
                        }
                    }
                    catch (Exception)
                    {
                        // Any decode or type failure wipes the stored data, including the remote
                        // mirror, and falls through to an empty result.
                        Clear();
                    }
                }

                // Returns an empty array rather than null when nothing valid is stored.
                return new Test[0];
            }

            public void Clear()
			{
				PlayerPrefs.DeleteKey(keyKnowTests);

				if (remoteTestSerializer != null)
				{
					remoteTestSerializer.Clear();
				}
			}
		}

		private class DefaultConfig : IConfig
		{
			private const string remoteConfigRoot = "TFGABTests";

			public Config Get()
			{
                // Passes null as the default, so Get returns whatever RemoteConfig yields for a
                // missing "TFGABTests" entry.
                return RemoteConfig.Get<Config>(remoteConfigRoot, null);
			}

			public void AddCustomParameters(NameValueCollection customParameters, bool update)
			{
                RemoteConfig.AddCustomParameters(customParameters);

                if (update)
                {
                    RemoteConfig.ForceUpdate();
                }
			}

			/// <summary>
			/// Subscriptions are forwarded straight to RemoteConfig.Changed, so ConfigUpdated runs
			/// on every remote config change.
			/// </summary>
			public event Action Update
			{
				add { RemoteConfig.Changed += value; }
				remove { RemoteConfig.Changed -= value; }
			}
		}

        #endregion
    }
}
