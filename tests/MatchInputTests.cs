using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The player's touches in a match, given through the host's input script as a user would: the
// gameplay camera stands behind the player, the gesture recognizer runs before the game loop, and
// a screen point becomes a point on the court.
[Collection("PlayerLoop")]
public class MatchInputTests {
  static string Practice(string input) {
    string root = AppContext.BaseDirectory;
    while (!Directory.Exists(Path.Combine(root, "002_BRIBEVEL"))) root = Path.GetDirectoryName(root);
    string temp = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName());
    PlayerLoop.Reset();
    Managers.Reset();
    Program.Start("PracticeScene", Path.Combine(root, "002_BRIBEVEL", "Data"), temp);
    new InputScript(new StringReader(input), new StringWriter()).Run();
    return temp;
  }

  // No quit: the managers stay usable for the tests that follow.
  static void End(string temp) {
    PlayerLoop.Reset();
    if (Directory.Exists(temp)) Directory.Delete(temp, true);
  }

  // The machine's first ball is on its way to the player (it leaves at about frame 200): a swipe up
  // the screen from below the player strokes it over the net onto a target, and the time trial's
  // score shows the target's points.
  [Fact]
  public void PracticeSwipeHitsTheFedBallAndTheTrialCountsIt() {
    string temp = Practice("wait 205\nswipe 960 200 960 400 8\nwait 200\n");
    try {
      var view = UnityEngine.Object.FindObjectOfType<PracticeTimeTrialView>();
      var score = (Text)typeof(PracticeTimeTrialView).GetField("_textScore", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
      Assert.True(int.Parse(score.text) > 0, "score " + score.text);
    } finally {
      End(temp);
    }
  }

  // A tap on the court to the player's right, before any ball comes: the player runs there.
  [Fact]
  public void PracticeTapOnTheCourtMovesThePlayer() {
    string temp = Practice("wait 60\ntouch 1300 200\nwait 60\n");
    try {
      Transform player = PlayerRoot();
      Assert.InRange(player.position.x, 2f, 4f);
    } finally {
      End(temp);
    }
  }

  // The local player's character, as the camera frames it (its target group's first member).
  static Transform PlayerRoot() {
    foreach (var group in UnityEngine.Object.FindObjectsOfType<WholeCourtInterestTargetGroup>())
      if (group.m_Targets.Length > 0 && group.m_Targets[0].target != null) return group.m_Targets[0].target;
    return null;
  }
}
