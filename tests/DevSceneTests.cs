using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestData;

// The developer scenes, started as the host starts a scene and run on the player loop to their end.
[Collection("PlayerLoop")]
public class DevSceneTests {
  static string Label(Component view, string field) =>
    ((Text)view.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view)).text;

  // The ReplayScene plays the recorded match file (recorded by tools/RecordReplay from a match the
  // first player, team A, won 6-4) back on its replay server: the recorded inputs alone replay the
  // match to that same end, and its end screen shows it.
  [Fact]
  public void ReplaySceneReplaysTheRecordedMatchToItsEnd() {
    string temp = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName());
    PlayerLoop.Reset();
    try {
      Program.Start("ReplayScene", Data(), temp);
      EndReplayMatchView end = null;
      bool ended = PlayerLoop.RunUntil(() => (end = UnityEngine.Object.FindObjectOfType<EndReplayMatchView>()) != null
        && Label(end, "lblYouScore") != "", 1f / 60f, 20000);

      Assert.True(ended);
      Assert.Equal("WINNER", Label(end, "labelTitle"));
      Assert.Equal("6", Label(end, "lblYouScore"));
      Assert.Equal("4", Label(end, "lblOpponentScore"));
    } finally {
      PlayerLoop.SendApplicationQuit();
      PlayerLoop.Reset();
      if (Directory.Exists(temp)) Directory.Delete(temp, true);
    }
  }

  // The PracticeScene's time trial: the ball machine feeds balls while the trial counts its minute
  // of play, then the trial ends and its end screen is shown with the score the trial counted
  // (no stroke reaches a ball here, so 0).
  [Fact]
  public void PracticeSceneTimeTrialEndsAfterItsMinuteWithItsScoreOnTheEndScreen() {
    string temp = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName());
    PlayerLoop.Reset();
    try {
      Program.Start("PracticeScene", Data(), temp);
      PracticeEndView end = null;
      bool ended = PlayerLoop.RunUntil(() => (end = UnityEngine.Object.FindObjectOfType<PracticeEndView>()) != null
        && Label(end, "_textScore") != "", 1f / 60f, 6000);

      Assert.True(ended);
      Assert.True(end.gameObject.activeSelf);
      Assert.InRange(Time.time, 60f, 70f);
      Assert.Equal("0", Label(end, "_textScore"));
    } finally {
      PlayerLoop.SendApplicationQuit();
      PlayerLoop.Reset();
      if (Directory.Exists(temp)) Directory.Delete(temp, true);
    }
  }
}
