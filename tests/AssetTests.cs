using System.IO;
using UnityEngine;
using Xunit;

public class AssetTests {
  // A bundle is a folder; the match's StaminaParameters are read from their data file with their
  // private [SerializeField] values, the curve included, and handed out as a copy.
  [Fact]
  public void ParametersFactoryLoadsStaminaParametersFromTheBundlesDataFile() {
    string bundle = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName(), "gameplayparametersassetbundle");
    Directory.CreateDirectory(bundle);
    File.WriteAllText(Path.Combine(bundle, "StaminaParameters.asset.json"), @"{
      ""type"": ""StaminaParameters"",
      ""fields"": {
        ""_speedHandicapCurve"": { ""m_Keys"": [ { ""m_Time"": 0, ""m_Value"": 1 }, { ""m_Time"": 1, ""m_Value"": 0.5 } ] },
        ""_staminaRallyRecoverRatio"": 0.25,
        ""_staminaConsumptionK"": 0.02
      }
    }");
    try {
      var wrapper = new AssetBundleWrapper(AssetBundle.LoadFromFile(bundle));

      Assert.True(wrapper.ContainsAsset("StaminaParameters"));
      StaminaParameters stamina = new GameplayParametersFactory(wrapper).CreateStaminaParameters();
      Assert.True(stamina != null);
      Assert.Equal(0.25f, stamina.StaminaRallyRecoverRatio);
      Assert.Equal(0.02f, stamina.K);
      Assert.Equal(1f, stamina.GetSpeedHandicap(0f));
      Assert.Equal(0.5f, stamina.GetSpeedHandicap(1f));
    } finally {
      Directory.Delete(Path.GetDirectoryName(bundle), true);
    }
  }
}
