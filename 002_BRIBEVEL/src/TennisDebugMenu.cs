/*
 * Builds the in-game debug menu. Initialize first loads saved settings from PlayerPrefs into the
 * shared DebugRuntimeConfiguration, then registers button groups and text-field layouts with the
 * internal menu. Each button writes its choice to the configuration or to Defines and stores it
 * under a PlayerPrefs key, saving at once in most cases, so the choice survives a restart. Loading
 * comes before registration because the throttling group builds its Enable/Disable choice and its
 * labels from the loaded values. SetupClients is a separate later step that adds a cheat button
 * once a cheats client exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TennisDebugMenu : ITennisDebugMenu
{
    /// <summary>
    /// Used by Reconfigure to run the Throttling rebuild through DispatchAsync rather than directly
    /// inside the button action.
    /// </summary>
    private CoroutineWrapper _coroutineWrapper;
    private BRIBEVEL.InternalTennisDebugMenu _debugMenu;
    /// <summary>
    /// Null until SetupClients runs; only the Skip Tutorial action uses it.
    /// </summary>
    private MetagameCheatsClient _cheatsClient;
    private DebugRuntimeConfiguration _configuration;

    /// <summary>
    /// Font sizes for the styles that CreateTextFieldLayout builds.
    /// </summary>
    private const int _layoutFontSize = 28;
    private const int _layoutSectionSize = 35;

    /// <summary>
    /// Only stores its dependencies; nothing is registered until Initialize runs.
    /// </summary>
    public TennisDebugMenu(BRIBEVEL.InternalTennisDebugMenu debugMenu, DebugRuntimeConfiguration configuration, CoroutineWrapper coroutineWrapper)
    {
        _debugMenu = debugMenu;
        _configuration = configuration;
        _coroutineWrapper = coroutineWrapper;
    }

    public void Initialize()
    {
        // The stored int is capped at SwipeTime's value, so a saved value beyond it falls back to
        // SwipeTime, which is also the default.
        _configuration.Input = (Configuration.InputType)Mathf.Min(PlayerPrefs.GetInt("input_type", (int)Configuration.InputType.SwipeTime), (int)Configuration.InputType.SwipeTime);
        // Same cap for the error type, which falls back to and defaults to PolarDisplacement.
        _configuration.Error = (Configuration.ErrorType)Mathf.Min(PlayerPrefs.GetInt("error_type", (int)Configuration.ErrorType.PolarDisplacement), (int)Configuration.ErrorType.PolarDisplacement);
        // Unlike input and error type, the gaussian error int is cast without a cap.
        _configuration.GaussianError = (Configuration.GaussianErrorType)PlayerPrefs.GetInt("gaussian_error_type", (int)Configuration.GaussianErrorType.SwipeSpeed);
        // Capped at 1; with no saved key the default is 0.
        _configuration.TrajectoryVisual = (Configuration.TrajectoryVisualType)Mathf.Min(PlayerPrefs.GetInt("trajectory_visual_type", 0), 1);
        // Booleans are stored as 0/1 ints; multiply-power defaults to on, raw deck and handicapped
        // reach default to off.
        _configuration.MultiplyBallPowerWithScore = PlayerPrefs.GetInt("multiply_power_with_score", 1) == 1;
        _configuration.RawPlayerDeck = PlayerPrefs.GetInt("raw_player_deck", 0) == 1;
        _configuration.HandicappedReach = PlayerPrefs.GetInt("handicapped_reach", 0) == 1;
        // These two treat any positive int as true, not only 1.
        _configuration.ShowErrorDebugger = PlayerPrefs.GetInt("error_debugger", 0) > 0;
        _configuration.ThrottlingEnabled = PlayerPrefs.GetInt("throttling", 0) > 0;
        // The defaults give a mean of 1.00 and a variance of 0.00, the starting points for the
        // cycling buttons in SetupThrottling.
        _configuration.ThrottlingMean = PlayerPrefs.GetFloat("throttling_mean", 1.00f);
        _configuration.ThrottlingVariance = PlayerPrefs.GetFloat("throttling_variance", 0.00f);

        // Groups register in this order, so the A/B preset group comes before the individual
        // settings it overrides.
        SetupInputABTest();
        SetupInputType();
        SetupErrorType();
        SetupTrajectoryVisualType();
        SetupMultiplyBallPowerWithScore();
        SetupRawPlayerDeck();
        SetupHandicappedReach();

        SetupThrottling();
        SetupSSL();
        SetupServerAddress();
        SetupPractice();
        SetupAuthentication();
    }

    /// <summary>
    /// Called separately from Initialize once the cheats client exists; registers a Tutorial group
    /// whose only action forwards to the client.
    /// </summary>
    public void SetupClients(MetagameCheatsClient cheatsClient)
    {
        _cheatsClient = cheatsClient;

        var options = new Dictionary<string, Action>();
        options.Add("Skip Tutorial", () => { _cheatsClient.SkipTutorial(); });

        _debugMenu.RegisterDebugButtonImpl("Tutorial", options, options.Count);
    }

    private void SetupTrajectoryVisualType()
    {
        var options = new Dictionary<string, Action>();
        // Each option sets the configuration, stores the enum's int under the key Initialize
        // reads, and saves at once.
        options.Add("After Swipe", () => { _configuration.TrajectoryVisual = Configuration.TrajectoryVisualType.AfterSwipe; PlayerPrefs.SetInt("trajectory_visual_type", (int)_configuration.TrajectoryVisual); PlayerPrefs.Save(); });
        options.Add("Always", () => { _configuration.TrajectoryVisual = Configuration.TrajectoryVisualType.Always; PlayerPrefs.SetInt("trajectory_visual_type", (int)_configuration.TrajectoryVisual); PlayerPrefs.Save(); });

        _debugMenu.RegisterDebugButtonImpl("Trajectory Visual Type", options, options.Count);
    }

    /// <summary>
    /// Same toggle pattern as the next two groups: set the flag, store 1 or 0, then save.
    /// </summary>
    private void SetupMultiplyBallPowerWithScore()
    {
        var options = new Dictionary<string, Action>();
        options.Add("Turn On", () => { _configuration.MultiplyBallPowerWithScore = true; PlayerPrefs.SetInt("multiply_power_with_score", 1); PlayerPrefs.Save();});
        options.Add("Turn Off", () => { _configuration.MultiplyBallPowerWithScore = false; PlayerPrefs.SetInt("multiply_power_with_score", 0); PlayerPrefs.Save();});

        _debugMenu.RegisterDebugButtonImpl("Multiply Power with Score", options, 1);
    }

    private void SetupRawPlayerDeck()
    {
        var options = new Dictionary<string, Action>();
        options.Add("Turn On", () => { _configuration.RawPlayerDeck = true; PlayerPrefs.SetInt("raw_player_deck", 1); PlayerPrefs.Save();});
        options.Add("Turn Off", () => { _configuration.RawPlayerDeck = false; PlayerPrefs.SetInt("raw_player_deck", 0); PlayerPrefs.Save();});

        _debugMenu.RegisterDebugButtonImpl("Raw Player Deck", options, 1);
    }

    private void SetupHandicappedReach()
    {
        var options = new Dictionary<string, Action>();
        options.Add("Turn On", () => { _configuration.HandicappedReach = true; PlayerPrefs.SetInt("handicapped_reach", 1); PlayerPrefs.Save();});
        options.Add("Turn Off", () => { _configuration.HandicappedReach = false; PlayerPrefs.SetInt("handicapped_reach", 0); PlayerPrefs.Save();});

        _debugMenu.RegisterDebugButtonImpl("Handicapped Reach", options, 1);
    }

    private void SetupInputType()
    {
        var options = new Dictionary<string, Action>();
        options.Add("Sw. Regions", () => { _configuration.Input = Configuration.InputType.SwipeRegions; PlayerPrefs.SetInt("input_type", (int)_configuration.Input); PlayerPrefs.Save(); });
        options.Add("Sw. Time", () => { _configuration.Input = Configuration.InputType.SwipeTime; PlayerPrefs.SetInt("input_type", (int)_configuration.Input); PlayerPrefs.Save(); });

        _debugMenu.RegisterDebugButtonImpl("Input Type", options, options.Count);
    }

    /// <summary>
    /// Forces a full preset in one press. Groups A and B share the error type, gaussian subtype and
    /// power flag and differ only in input type and trajectory visual; raw deck and handicapped
    /// reach are left untouched.
    /// </summary>
    private void SetupInputABTest()
    {
        var options = new Dictionary<string, Action>();
        options.Add("Force Group Time (A)", () =>
        {
            _configuration.Input = Configuration.InputType.SwipeTime;
            PlayerPrefs.SetInt("input_type", (int)_configuration.Input);

            _configuration.Error = Configuration.ErrorType.PolarDisplacement;
            PlayerPrefs.SetInt("error_type", (int)_configuration.Error);

            _configuration.GaussianError = Configuration.GaussianErrorType.SwipeSpeed;
            PlayerPrefs.SetInt("gaussian_error_type", (int)_configuration.GaussianError);

            _configuration.TrajectoryVisual = Configuration.TrajectoryVisualType.AfterSwipe;
            PlayerPrefs.SetInt("trajectory_visual_type", (int)_configuration.TrajectoryVisual);

            _configuration.MultiplyBallPowerWithScore = true;
            PlayerPrefs.SetInt("multiply_power_with_score", 1);

            // A single Save after all five keys writes them together.
            PlayerPrefs.Save();
        });

        options.Add("Force Group Regions (B)", () =>
        {
            _configuration.Input = Configuration.InputType.SwipeRegions;
            PlayerPrefs.SetInt("input_type", (int)_configuration.Input);

            _configuration.Error = Configuration.ErrorType.PolarDisplacement;
            PlayerPrefs.SetInt("error_type", (int)_configuration.Error);

            _configuration.GaussianError = Configuration.GaussianErrorType.SwipeSpeed;
            PlayerPrefs.SetInt("gaussian_error_type", (int)_configuration.GaussianError);

            _configuration.TrajectoryVisual = Configuration.TrajectoryVisualType.Always;
            PlayerPrefs.SetInt("trajectory_visual_type", (int)_configuration.TrajectoryVisual);

            _configuration.MultiplyBallPowerWithScore = true;
            PlayerPrefs.SetInt("multiply_power_with_score", 1);

            PlayerPrefs.Save();
        });

        _debugMenu.RegisterDebugButtonImpl("Input AB Test", options, options.Count);
    }

    private void SetupServerAddress()
    {
        var options = new Dictionary<string, Action>();
        // Each preset sets both metagameUrl and environment to the same host, stores it under
        // server_address and saves.
        options.Add("Local", () =>
        {
            Defines.metagameUrl = "127.0.0.1";
            Defines.environment = Defines.metagameUrl;
            PlayerPrefs.SetString("server_address", Defines.metagameUrl);
            PlayerPrefs.Save();
        });

        options.Add("Staging", () =>
        {
            Defines.metagameUrl = "metagame.staging.example";
            Defines.environment = Defines.metagameUrl;
            PlayerPrefs.SetString("server_address", Defines.metagameUrl);
            PlayerPrefs.Save();
        });

        options.Add("Prod", () =>
        {
            Defines.metagameUrl = "metagame.example";
            Defines.environment = Defines.metagameUrl;
            PlayerPrefs.SetString("server_address", Defines.metagameUrl);
            PlayerPrefs.Save();
        });

        _debugMenu.RegisterDebugButtonImpl("Server Address", options, options.Count);

        // Each layout pass draws a field prefilled with the current host and writes back what it
        // returns, so typing edits the host live. This path sets only metagameUrl and stores the
        // key without calling Save.
        _debugMenu.RegisterDebugLayoutImpl("Server address:", () =>
        {
            var outputValue = CreateTextFieldLayout(Defines.metagameUrl);

            Defines.metagameUrl = outputValue;
            PlayerPrefs.SetString("server_address", outputValue);
        });
    }

    private void SetupErrorType()
    {
        var errorOptions = new Dictionary<string, Action>();
        // Only one error option is offered, mapping "Gaussian" to PolarDisplacement.
        errorOptions.Add("Gaussian", () => { _configuration.Error = Configuration.ErrorType.PolarDisplacement; PlayerPrefs.SetInt("error_type", (int)_configuration.Error); PlayerPrefs.Save(); });

        _debugMenu.RegisterDebugButtonImpl("Error Type", errorOptions, errorOptions.Count);

        var gaussianErrorOptions = new Dictionary<string, Action>();
        gaussianErrorOptions.Add("Normal", () => { _configuration.GaussianError = Configuration.GaussianErrorType.Normal; PlayerPrefs.SetInt("gaussian_error_type", (int)_configuration.GaussianError); PlayerPrefs.Save(); });
        gaussianErrorOptions.Add("Swipe Speed Dependent", () => { _configuration.GaussianError = Configuration.GaussianErrorType.SwipeSpeed; PlayerPrefs.SetInt("gaussian_error_type", (int)_configuration.GaussianError); PlayerPrefs.Save(); });

        _debugMenu.RegisterDebugButtonImpl("Gaussian Error Type", gaussianErrorOptions, gaussianErrorOptions.Count);

        var debuggerOptions = new Dictionary<string, Action>();
        // Stores 1 or 0 from the flag just set, which fits the >0 check in Initialize.
        debuggerOptions.Add("Show Debugger", () => { _configuration.ShowErrorDebugger = true; PlayerPrefs.SetInt("error_debugger", _configuration.ShowErrorDebugger ? 1 : 0); PlayerPrefs.Save(); });
        debuggerOptions.Add("Hide Debugger", () => { _configuration.ShowErrorDebugger = false; PlayerPrefs.SetInt("error_debugger", _configuration.ShowErrorDebugger ? 1 : 0); PlayerPrefs.Save(); });

        _debugMenu.RegisterDebugButtonImpl("Error Type Debugger", debuggerOptions, debuggerOptions.Count);
    }

    private void SetupSSL()
    {
        var options = new Dictionary<string, Action>();
        // Toggles Defines.useSSL and stores it under use_ssl.
        options.Add("Use", () => { Defines.useSSL = true; PlayerPrefs.SetInt("use_ssl", 1); PlayerPrefs.Save(); });
        options.Add("Don't use", () => { Defines.useSSL = false; PlayerPrefs.SetInt("use_ssl", 0); PlayerPrefs.Save(); });

        _debugMenu.RegisterDebugButtonImpl("SSL Configuration", options, options.Count);
    }

    private void SetupThrottling()
    {
        var options = new Dictionary<string, Action>();

        // Which option comes first depends on the current state, so the group has to be rebuilt
        // after each change; every action here calls Reconfigure for that.
        if (_configuration.ThrottlingEnabled)
        {
            options.Add("Disable", () => { _configuration.ThrottlingEnabled = false; PlayerPrefs.SetInt("throttling", 0); PlayerPrefs.Save(); Reconfigure(); });
        }
        else
        {
            options.Add("Enable", () => { _configuration.ThrottlingEnabled = true; PlayerPrefs.SetInt("throttling", 1); PlayerPrefs.Save(); Reconfigure(); });
        }

        // Each press adds 0.25 and wraps modulo 5.25: 5.00 + 0.25 = 5.25, and 5.25 % 5.25 = 0, so
        // the mean cycles through 0.00..5.00 exactly, since 0.25 is exact in binary. The label
        // holds the value at registration time, which is why Reconfigure re-registers the group.
        options.Add($"Mean: {_configuration.ThrottlingMean:0.00}", () => { _configuration.ThrottlingMean = (_configuration.ThrottlingMean + 0.25f) % 5.25f; PlayerPrefs.SetFloat("throttling_mean", _configuration.ThrottlingMean); PlayerPrefs.Save(); Reconfigure(); });
        // The variance cycles the same way as the mean.
        options.Add($"Variance: {_configuration.ThrottlingVariance:0.00}", () => { _configuration.ThrottlingVariance = (_configuration.ThrottlingVariance + 0.25f) % 5.25f; PlayerPrefs.SetFloat("throttling_variance", _configuration.ThrottlingVariance); PlayerPrefs.Save(); Reconfigure(); });

        _debugMenu.RegisterDebugButtonImpl("Throttling", options, options.Count);
    }

    private void SetupPractice()
    {
        var options = new Dictionary<string, Action>();

        // Offers Reset when the saved highscore is at least 600, otherwise Skip; Skip sets it to
        // exactly 600, so a later Initialize offers Reset.
        if (PlayerPrefs.GetInt("highscore", 0) >= 600)
        {
            options.Add("Reset", () => { PlayerPrefs.SetInt("highscore", 0); PlayerPrefs.Save(); Reconfigure(); });
        }
        else
        {
            options.Add("Skip", () => { PlayerPrefs.SetInt("highscore", 600); PlayerPrefs.Save(); Reconfigure(); });
        }

        _debugMenu.RegisterDebugButtonImpl("Practice", options, options.Count);
    }

    private void SetupAuthentication()
    {
        // Each layout pass builds a fresh Player from the current host, shows its access token in
        // a text field, and saves it back together with the unchanged public id.
        _debugMenu.RegisterDebugLayoutImpl("Access token:", () =>
        {
            var player = new Player(Defines.metagameUrl);
            var outputValue = CreateTextFieldLayout(player.AccessToken);

            player.Save(outputValue, player.PublicId);
        });

        // Mirror of the token field: edits the public id and saves it back with the unchanged
        // access token.
        _debugMenu.RegisterDebugLayoutImpl("Public id:", () =>
        {
            var player = new Player(Defines.metagameUrl);
            var outputValue = CreateTextFieldLayout(player.PublicId);

            player.Save(player.AccessToken, outputValue);
        });
    }

    // UTILITY FUNCTIONS

    private void Reconfigure()
    {
        // Removes and re-registers only the Throttling group so its Enable/Disable choice and its
        // labels reflect the new state; dispatched with zero delay instead of being run inline in
        // the button action.
        _coroutineWrapper.DispatchAsync(() => {
            _debugMenu.UnregisterDebugButtonImpl("Throttling");
            SetupThrottling();
        }, 0.00f);
    }

    /// <summary>
    /// Uses GUILayout, so it only works while IMGUI is laying out. It wraps one text field in a
    /// horizontal group and returns its current text.
    /// </summary>
    private string CreateTextFieldLayout(string template)
    {
        GUILayout.BeginHorizontal();

        GUIStyle textFieldStyle = new GUIStyle(GUI.skin.textField);
        textFieldStyle.fontSize = _layoutFontSize;
        textFieldStyle.richText = true;

        GUIStyle labelStyle = new GUIStyle(GUI.skin.label);
        labelStyle.fontSize = _layoutSectionSize;
        labelStyle.richText = true;
        labelStyle.fontStyle = FontStyle.Bold;
        labelStyle.padding = new RectOffset(20, 20, 20, 20);

        // TextField returns the template until the user types, and the edited string on the pass
        // they do, so callers write the result back on every pass to keep the edit.
        var textFieldValue = GUILayout.TextField(template, textFieldStyle);

        GUILayout.EndHorizontal();

        return textFieldValue;
    }
}
