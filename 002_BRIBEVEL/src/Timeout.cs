/*
 * Sets up the Timeout context for Entitas. TimeoutComponentsLookup gives each of the 14 component
 * kinds a fixed index from 0 to 13. It also holds name and type arrays in that same order, and
 * TimeoutContext passes all three to the base Context. TimeoutMatcher exposes one cached all-of
 * matcher per component index and typed wrappers for building combined matchers. All of these
 * pieces depend on the indices, names and types staying aligned.
 */
using System;
using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Each property builds its single-component matcher on first access and returns the same instance
/// afterwards.
/// </summary>
public sealed class TimeoutMatcher {

	/// <summary>
	/// Null until BallMachineRequest is first read.
	/// </summary>
	static Entitas.IMatcher<TimeoutEntity> _matcherBallMachineRequest;
	public static Entitas.IMatcher<TimeoutEntity> BallMachineRequest {
            get {
				if (_matcherBallMachineRequest == null) {
				// The cast to the concrete Matcher is needed so componentNames can be assigned,
				// letting the matcher print names instead of bare indices.
				var matcher = (Entitas.Matcher<TimeoutEntity>)Entitas.Matcher<TimeoutEntity>.AllOf(TimeoutComponentsLookup.BallMachineRequest);
                    matcher.componentNames = TimeoutComponentsLookup.componentNames;
				_matcherBallMachineRequest = matcher;
				}

                return _matcherBallMachineRequest;
            }
        }


	/// <summary>
	/// Index 1; built and cached the same way as the matcher above.
	/// </summary>
	static Entitas.IMatcher<TimeoutEntity> _matcherBallMachineStrokeFail;
	public static Entitas.IMatcher<TimeoutEntity> BallMachineStrokeFail {
            get {
				if (_matcherBallMachineStrokeFail == null) {
				var matcher = (Entitas.Matcher<TimeoutEntity>)Entitas.Matcher<TimeoutEntity>.AllOf(TimeoutComponentsLookup.BallMachineStrokeFail);
                    matcher.componentNames = TimeoutComponentsLookup.componentNames;
				_matcherBallMachineStrokeFail = matcher;
				}

                return _matcherBallMachineStrokeFail;
            }
        }


	/// <summary>
	/// Index 2.
	/// </summary>
	static Entitas.IMatcher<TimeoutEntity> _matcherDestroyWhenExpired;
	public static Entitas.IMatcher<TimeoutEntity> DestroyWhenExpired {
            get {
				if (_matcherDestroyWhenExpired == null) {
				var matcher = (Entitas.Matcher<TimeoutEntity>)Entitas.Matcher<TimeoutEntity>.AllOf(TimeoutComponentsLookup.DestroyWhenExpired);
                    matcher.componentNames = TimeoutComponentsLookup.componentNames;
				_matcherDestroyWhenExpired = matcher;
				}

                return _matcherDestroyWhenExpired;
            }
        }


	/// <summary>
	/// Index 3; Expired and DestroyWhenExpired can be combined with AllOf below to match entities
	/// carrying both.
	/// </summary>
	static Entitas.IMatcher<TimeoutEntity> _matcherExpired;
	public static Entitas.IMatcher<TimeoutEntity> Expired {
            get {
				if (_matcherExpired == null) {
				var matcher = (Entitas.Matcher<TimeoutEntity>)Entitas.Matcher<TimeoutEntity>.AllOf(TimeoutComponentsLookup.Expired);
                    matcher.componentNames = TimeoutComponentsLookup.componentNames;
				_matcherExpired = matcher;
				}

                return _matcherExpired;
            }
        }


	/// <summary>
	/// Index 4.
	/// </summary>
	static Entitas.IMatcher<TimeoutEntity> _matcherFixedTimer;
	public static Entitas.IMatcher<TimeoutEntity> FixedTimer {
            get {
				if (_matcherFixedTimer == null) {
				var matcher = (Entitas.Matcher<TimeoutEntity>)Entitas.Matcher<TimeoutEntity>.AllOf(TimeoutComponentsLookup.FixedTimer);
                    matcher.componentNames = TimeoutComponentsLookup.componentNames;
				_matcherFixedTimer = matcher;
				}

                return _matcherFixedTimer;
            }
        }


	/// <summary>
	/// Index 5.
	/// </summary>
	static Entitas.IMatcher<TimeoutEntity> _matcherFlightState;
	public static Entitas.IMatcher<TimeoutEntity> FlightState {
            get {
				if (_matcherFlightState == null) {
				var matcher = (Entitas.Matcher<TimeoutEntity>)Entitas.Matcher<TimeoutEntity>.AllOf(TimeoutComponentsLookup.FlightState);
                    matcher.componentNames = TimeoutComponentsLookup.componentNames;
				_matcherFlightState = matcher;
				}

                return _matcherFlightState;
            }
        }


	/// <summary>
	/// Index 6.
	/// </summary>
	static Entitas.IMatcher<TimeoutEntity> _matcherFlightTimeout;
	public static Entitas.IMatcher<TimeoutEntity> FlightTimeout {
            get {
				if (_matcherFlightTimeout == null) {
				var matcher = (Entitas.Matcher<TimeoutEntity>)Entitas.Matcher<TimeoutEntity>.AllOf(TimeoutComponentsLookup.FlightTimeout);
                    matcher.componentNames = TimeoutComponentsLookup.componentNames;
				_matcherFlightTimeout = matcher;
				}

                return _matcherFlightTimeout;
            }
        }


	/// <summary>
	/// Index 7.
	/// </summary>
	static Entitas.IMatcher<TimeoutEntity> _matcherLandInbounds;
	public static Entitas.IMatcher<TimeoutEntity> LandInbounds {
            get {
				if (_matcherLandInbounds == null) {
				var matcher = (Entitas.Matcher<TimeoutEntity>)Entitas.Matcher<TimeoutEntity>.AllOf(TimeoutComponentsLookup.LandInbounds);
                    matcher.componentNames = TimeoutComponentsLookup.componentNames;
				_matcherLandInbounds = matcher;
				}

                return _matcherLandInbounds;
            }
        }


	/// <summary>
	/// Index 8.
	/// </summary>
	static Entitas.IMatcher<TimeoutEntity> _matcherOwner;
	public static Entitas.IMatcher<TimeoutEntity> Owner {
            get {
				if (_matcherOwner == null) {
				var matcher = (Entitas.Matcher<TimeoutEntity>)Entitas.Matcher<TimeoutEntity>.AllOf(TimeoutComponentsLookup.Owner);
                    matcher.componentNames = TimeoutComponentsLookup.componentNames;
				_matcherOwner = matcher;
				}

                return _matcherOwner;
            }
        }


	/// <summary>
	/// Index 9.
	/// </summary>
	static Entitas.IMatcher<TimeoutEntity> _matcherResumeLockedMovement;
	public static Entitas.IMatcher<TimeoutEntity> ResumeLockedMovement {
            get {
				if (_matcherResumeLockedMovement == null) {
				var matcher = (Entitas.Matcher<TimeoutEntity>)Entitas.Matcher<TimeoutEntity>.AllOf(TimeoutComponentsLookup.ResumeLockedMovement);
                    matcher.componentNames = TimeoutComponentsLookup.componentNames;
				_matcherResumeLockedMovement = matcher;
				}

                return _matcherResumeLockedMovement;
            }
        }


	/// <summary>
	/// Index 10.
	/// </summary>
	static Entitas.IMatcher<TimeoutEntity> _matcherStrokable;
	public static Entitas.IMatcher<TimeoutEntity> Strokable {
            get {
				if (_matcherStrokable == null) {
				var matcher = (Entitas.Matcher<TimeoutEntity>)Entitas.Matcher<TimeoutEntity>.AllOf(TimeoutComponentsLookup.Strokable);
                    matcher.componentNames = TimeoutComponentsLookup.componentNames;
				_matcherStrokable = matcher;
				}

                return _matcherStrokable;
            }
        }


	/// <summary>
	/// Index 11.
	/// </summary>
	static Entitas.IMatcher<TimeoutEntity> _matcherStrokeContact;
	public static Entitas.IMatcher<TimeoutEntity> StrokeContact {
            get {
				if (_matcherStrokeContact == null) {
				var matcher = (Entitas.Matcher<TimeoutEntity>)Entitas.Matcher<TimeoutEntity>.AllOf(TimeoutComponentsLookup.StrokeContact);
                    matcher.componentNames = TimeoutComponentsLookup.componentNames;
				_matcherStrokeContact = matcher;
				}

                return _matcherStrokeContact;
            }
        }


	/// <summary>
	/// Index 12.
	/// </summary>
	static Entitas.IMatcher<TimeoutEntity> _matcherStrokeDelay;
	public static Entitas.IMatcher<TimeoutEntity> StrokeDelay {
            get {
				if (_matcherStrokeDelay == null) {
				var matcher = (Entitas.Matcher<TimeoutEntity>)Entitas.Matcher<TimeoutEntity>.AllOf(TimeoutComponentsLookup.StrokeDelay);
                    matcher.componentNames = TimeoutComponentsLookup.componentNames;
				_matcherStrokeDelay = matcher;
				}

                return _matcherStrokeDelay;
            }
        }


	/// <summary>
	/// Index 13, the last; the count is held in TotalComponents.
	/// </summary>
	static Entitas.IMatcher<TimeoutEntity> _matcherValidTrajectory;
	public static Entitas.IMatcher<TimeoutEntity> ValidTrajectory {
            get {
				if (_matcherValidTrajectory == null) {
				var matcher = (Entitas.Matcher<TimeoutEntity>)Entitas.Matcher<TimeoutEntity>.AllOf(TimeoutComponentsLookup.ValidTrajectory);
                    matcher.componentNames = TimeoutComponentsLookup.componentNames;
				_matcherValidTrajectory = matcher;
				}

                return _matcherValidTrajectory;
            }
        }

    /// <summary>
    /// Typed wrapper so callers can write TimeoutMatcher.AllOf(...) without naming the entity type.
    /// For example, AllOf(3, 2) matches entities holding both Expired and DestroyWhenExpired.
    /// </summary>
    public static Entitas.IAllOfMatcher<TimeoutEntity> AllOf(params int[] indices) {
        return Entitas.Matcher<TimeoutEntity>.AllOf(indices);
    }

    /// <summary>
    /// Combines existing matchers, such as the cached properties above, so that all of them must
    /// match.
    /// </summary>
    public static Entitas.IAllOfMatcher<TimeoutEntity> AllOf(params Entitas.IMatcher<TimeoutEntity>[] matchers) {
        return Entitas.Matcher<TimeoutEntity>.AllOf(matchers);
    }

    /// <summary>
    /// Matches entities holding at least one of the given indices.
    /// </summary>
    public static Entitas.IAnyOfMatcher<TimeoutEntity> AnyOf(params int[] indices) {
        return Entitas.Matcher<TimeoutEntity>.AnyOf(indices);
    }

    /// <summary>
    /// Matches when any one of the given matchers matches.
    /// </summary>
    public static Entitas.IAnyOfMatcher<TimeoutEntity> AnyOf(params Entitas.IMatcher<TimeoutEntity>[] matchers) {
        return Entitas.Matcher<TimeoutEntity>.AnyOf(matchers);
    }
}

/// <summary>
/// Attribute that names the context "Timeout".
/// </summary>
public sealed class TimeoutAttribute : Entitas.CodeGeneration.Attributes.ContextAttribute {

    public TimeoutAttribute()
        : base("Timeout") {
    }
}

/// <summary>
/// Each constant is the index of its component. It must equal that component's position in
/// componentNames and componentTypes, so adding or reordering a component means changing all three
/// and TotalComponents together.
/// </summary>
public static class TimeoutComponentsLookup {

	public const int BallMachineRequest = 0;
	public const int BallMachineStrokeFail = 1;
	public const int DestroyWhenExpired = 2;
	public const int Expired = 3;
	public const int FixedTimer = 4;
	public const int FlightState = 5;
	public const int FlightTimeout = 6;
	public const int LandInbounds = 7;
	public const int Owner = 8;
	public const int ResumeLockedMovement = 9;
	public const int Strokable = 10;
	public const int StrokeContact = 11;
	public const int StrokeDelay = 12;
	public const int ValidTrajectory = 13;

	/// <summary>
	/// One more than the highest index, 13; the context sizes its per-entity component storage from
	/// it.
	/// </summary>
	public const int TotalComponents = 14;

	public static readonly string[] componentNames = {
		"BallMachineRequest",
		"BallMachineStrokeFail",
		"DestroyWhenExpired",
		"Expired",
		"FixedTimer",
		"FlightState",
		"FlightTimeout",
		"LandInbounds",
		"Owner",
		"ResumeLockedMovement",
		"Strokable",
		"StrokeContact",
		"StrokeDelay",
		"ValidTrajectory"
	};

	/// <summary>
	/// Same order as componentNames, so index 8 is OwnerComponent in both.
	/// </summary>
	public static readonly System.Type[] componentTypes = {
		typeof(BallMachineRequestComponent),
		typeof(BallMachineStrokeFailComponent),
		typeof(DestroyWhenExpiredComponent),
		typeof(ExpiredComponent),
		typeof(FixedTimerComponent),
		typeof(FlightStateComponent),
		typeof(FlightTimeoutComponent),
		typeof(LandInboundsComponent),
		typeof(OwnerComponent),
		typeof(ResumeLockedMovementComponent),
		typeof(StrokableComponent),
		typeof(StrokeContactComponent),
		typeof(StrokeDelayComponent),
		typeof(ValidTrajectoryComponent)
	};
}

/// <summary>
/// Entity pool for the Timeout world, built from the lookup tables above.
/// </summary>
public sealed class TimeoutContext : Entitas.Context<TimeoutEntity> {

    /// <summary>
    /// Arguments: the component count, 0 as the first creation index, the context info with the
    /// name and table arrays, and a factory giving each entity a SafeAERC reference counter.
    /// </summary>
    public TimeoutContext()
        : base(TimeoutComponentsLookup.TotalComponents, 0, new ContextInfo(
            "Timeout",
            TimeoutComponentsLookup.componentNames,
            TimeoutComponentsLookup.componentTypes
        ), entity => new SafeAERC(entity))
    {
    }
}
