using Xunit;

// The engine stand-in's objects, time and player loop are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Managers {
  // The game's self-made module managers stay "quitting" once a test's player has quit: a new
  // player in the same process starts them afresh.
  public static void Reset() {
    foreach (System.Type type in typeof(App.AppDelegate).Assembly.GetTypes())
      if (type.BaseType is System.Type manager && manager.IsGenericType && manager.GetGenericTypeDefinition() == typeof(BRIBEVEL.Modules.AutoCreateManager<>))
        manager.GetField("_quitting", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);
    // The match counter is the process's too: a new player starts it at 0 (a third match at 2 first
    // offers the equip popup for strings).
    MatchCounter.GetInstance().InvalidateCount();
  }
}

static class TestData {
  // The game's data folder, 002_BRIBEVEL/Data, found up from the tests' folder.
  public static string Data() {
    string root = System.AppContext.BaseDirectory;
    while (!System.IO.Directory.Exists(System.IO.Path.Combine(root, "002_BRIBEVEL"))) root = System.IO.Path.GetDirectoryName(root);
    return System.IO.Path.Combine(root, "002_BRIBEVEL", "Data");
  }
}
