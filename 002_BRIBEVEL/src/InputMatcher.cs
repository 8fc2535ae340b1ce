/// <summary>
/// Supplies one cached single-component matcher per Input component, plus helpers that combine
/// indices or matchers. Each getter builds its matcher on first read, stores it in its static field
/// and returns that same instance on later reads. Indices come from InputComponentsLookup, and the
/// cached matchers also receive its componentNames so they print component names rather than
/// numbers. The combining helpers create a fresh, uncached matcher on every call.
/// </summary>
public sealed class InputMatcher {

    /// <summary>
    /// These static backing fields start as null and are filled by their getters on first access.
    /// Each field is written only by its own getter and is never reset.
    /// </summary>
    static Entitas.IMatcher<InputEntity> _matcherApproved;
    static Entitas.IMatcher<InputEntity> _matcherClock;
    static Entitas.IMatcher<InputEntity> _matcherEmojiInput;
    static Entitas.IMatcher<InputEntity> _matcherFakeMoveInput;
    static Entitas.IMatcher<InputEntity> _matcherForfeitInput;
    static Entitas.IMatcher<InputEntity> _matcherLateStrokeInput;
    static Entitas.IMatcher<InputEntity> _matcherMoveInput;
    static Entitas.IMatcher<InputEntity> _matcherOwner;
    static Entitas.IMatcher<InputEntity> _matcherPreEmojiInput;
    static Entitas.IMatcher<InputEntity> _matcherPreForfeitInput;
    static Entitas.IMatcher<InputEntity> _matcherPreIdentityInput;
    static Entitas.IMatcher<InputEntity> _matcherPreMoveInput;
    static Entitas.IMatcher<InputEntity> _matcherPreReceiveBallInput;
    static Entitas.IMatcher<InputEntity> _matcherPreResyncInput;
    static Entitas.IMatcher<InputEntity> _matcherPreStrokeInput;
    static Entitas.IMatcher<InputEntity> _matcherPreThrowInput;
    static Entitas.IMatcher<InputEntity> _matcherPreTimeToOpponentStrikeInput;
    static Entitas.IMatcher<InputEntity> _matcherReceiveBallInput;
    static Entitas.IMatcher<InputEntity> _matcherStrokeInput;
    static Entitas.IMatcher<InputEntity> _matcherTap;
    static Entitas.IMatcher<InputEntity> _matcherThrowInput;
    static Entitas.IMatcher<InputEntity> _matcherTimeToOpponentStrikeInput;
    static Entitas.IMatcher<InputEntity> _matcherTouchBegan;
    static Entitas.IMatcher<InputEntity> _matcherTouchEnded;
    static Entitas.IMatcher<InputEntity> _matcherTouchHold;
    static Entitas.IMatcher<InputEntity> _matcherTouchMoved;
    static Entitas.IMatcher<InputEntity> _matcherWaiting;

    /// <summary>
    /// Matches entities that have the Approved component, index 0. The matcher is built once and
    /// then reused.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> Approved {
        get {
            // A null field means the matcher has not been built yet. Because nothing resets the
            // field, this branch is skipped on every read after the first.
            if (_matcherApproved == null) {
                // AllOf returns the IAllOfMatcher interface. The cast to the concrete Matcher
                // exposes the settable componentNames field used on the next line.
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.Approved);
                // Without this array, the matcher's text form would show the index 0 rather than
                // the name Approved.
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherApproved = matcher;
            }

            // Later reads return this same instance, so comparisons by reference between two reads
            // succeed.
            return _matcherApproved;
        }
    }

    /// <summary>
    /// Matches entities carrying Clock, index 1, using the same build-once pattern as Approved.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> Clock {
        get {
            if (_matcherClock == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.Clock);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherClock = matcher;
            }

            return _matcherClock;
        }
    }

    /// <summary>
    /// Selects entities holding EmojiInput, index 2. Entities that have only PreEmojiInput, index
    /// 8, do not match.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> EmojiInput {
        get {
            if (_matcherEmojiInput == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.EmojiInput);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherEmojiInput = matcher;
            }

            return _matcherEmojiInput;
        }
    }

    /// <summary>
    /// Matches entities with FakeMoveInput, index 3. Entities that carry only MoveInput, index 6,
    /// do not match.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> FakeMoveInput {
        get {
            if (_matcherFakeMoveInput == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.FakeMoveInput);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherFakeMoveInput = matcher;
            }

            return _matcherFakeMoveInput;
        }
    }

    /// <summary>
    /// Matches entities with ForfeitInput, index 4. This component is distinct from PreForfeitInput
    /// at index 9.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> ForfeitInput {
        get {
            if (_matcherForfeitInput == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.ForfeitInput);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherForfeitInput = matcher;
            }

            return _matcherForfeitInput;
        }
    }

    /// <summary>
    /// Matches entities with LateStrokeInput, index 5. An entity that has only StrokeInput, index
    /// 18, is not included.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> LateStrokeInput {
        get {
            if (_matcherLateStrokeInput == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.LateStrokeInput);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherLateStrokeInput = matcher;
            }

            return _matcherLateStrokeInput;
        }
    }

    /// <summary>
    /// Matches entities with MoveInput, index 6. It ignores FakeMoveInput at 3 and PreMoveInput at
    /// 11.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> MoveInput {
        get {
            if (_matcherMoveInput == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.MoveInput);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherMoveInput = matcher;
            }

            return _matcherMoveInput;
        }
    }

    /// <summary>
    /// Matches entities carrying Owner, index 7. To also require another component, combine it
    /// through AllOf, for example AllOf(Owner, MoveInput) for indices 7 and 6.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> Owner {
        get {
            if (_matcherOwner == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.Owner);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherOwner = matcher;
            }

            return _matcherOwner;
        }
    }

    /// <summary>
    /// Matches entities with PreEmojiInput, index 8. An entity having both Pre and plain EmojiInput
    /// matches here and also in EmojiInput.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> PreEmojiInput {
        get {
            if (_matcherPreEmojiInput == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.PreEmojiInput);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherPreEmojiInput = matcher;
            }

            return _matcherPreEmojiInput;
        }
    }

    /// <summary>
    /// Matches entities with PreForfeitInput, index 9.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> PreForfeitInput {
        get {
            if (_matcherPreForfeitInput == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.PreForfeitInput);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherPreForfeitInput = matcher;
            }

            return _matcherPreForfeitInput;
        }
    }

    /// <summary>
    /// Matches entities with PreIdentityInput, index 10. No plain IdentityInput is registered in
    /// this context, so this is the only identity-related matcher.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> PreIdentityInput {
        get {
            if (_matcherPreIdentityInput == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.PreIdentityInput);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherPreIdentityInput = matcher;
            }

            return _matcherPreIdentityInput;
        }
    }

    /// <summary>
    /// Matches entities with PreMoveInput, index 11.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> PreMoveInput {
        get {
            if (_matcherPreMoveInput == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.PreMoveInput);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherPreMoveInput = matcher;
            }

            return _matcherPreMoveInput;
        }
    }

    /// <summary>
    /// Matches entities with PreReceiveBallInput, index 12. The plain ReceiveBallInput matcher uses
    /// index 17 instead.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> PreReceiveBallInput {
        get {
            if (_matcherPreReceiveBallInput == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.PreReceiveBallInput);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherPreReceiveBallInput = matcher;
            }

            return _matcherPreReceiveBallInput;
        }
    }

    /// <summary>
    /// Matches entities with PreResyncInput, index 13. It has no plain counterpart in this context.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> PreResyncInput {
        get {
            if (_matcherPreResyncInput == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.PreResyncInput);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherPreResyncInput = matcher;
            }

            return _matcherPreResyncInput;
        }
    }

    /// <summary>
    /// Matches entities with PreStrokeInput, index 14. It is separate from both StrokeInput at 18
    /// and LateStrokeInput at 5.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> PreStrokeInput {
        get {
            if (_matcherPreStrokeInput == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.PreStrokeInput);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherPreStrokeInput = matcher;
            }

            return _matcherPreStrokeInput;
        }
    }

    /// <summary>
    /// Matches entities with PreThrowInput, index 15. ThrowInput uses index 20.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> PreThrowInput {
        get {
            if (_matcherPreThrowInput == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.PreThrowInput);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherPreThrowInput = matcher;
            }

            return _matcherPreThrowInput;
        }
    }

    /// <summary>
    /// Matches entities with PreTimeToOpponentStrikeInput, index 16. Its plain counterpart uses
    /// index 21.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> PreTimeToOpponentStrikeInput {
        get {
            if (_matcherPreTimeToOpponentStrikeInput == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.PreTimeToOpponentStrikeInput);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherPreTimeToOpponentStrikeInput = matcher;
            }

            return _matcherPreTimeToOpponentStrikeInput;
        }
    }

    /// <summary>
    /// Matches entities with ReceiveBallInput, index 17.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> ReceiveBallInput {
        get {
            if (_matcherReceiveBallInput == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.ReceiveBallInput);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherReceiveBallInput = matcher;
            }

            return _matcherReceiveBallInput;
        }
    }

    /// <summary>
    /// Matches entities with StrokeInput, index 18.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> StrokeInput {
        get {
            if (_matcherStrokeInput == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.StrokeInput);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherStrokeInput = matcher;
            }

            return _matcherStrokeInput;
        }
    }

    /// <summary>
    /// Matches entities carrying Tap, index 19.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> Tap {
        get {
            if (_matcherTap == null) {
                // Reads the index from the lookup constant, so a renumbering in
                // InputComponentsLookup flows through without editing this line.
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.Tap);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherTap = matcher;
            }

            return _matcherTap;
        }
    }

    /// <summary>
    /// Matches entities with ThrowInput, index 20.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> ThrowInput {
        get {
            if (_matcherThrowInput == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.ThrowInput);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherThrowInput = matcher;
            }

            return _matcherThrowInput;
        }
    }

    /// <summary>
    /// Matches entities with TimeToOpponentStrikeInput, index 21.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> TimeToOpponentStrikeInput {
        get {
            if (_matcherTimeToOpponentStrikeInput == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.TimeToOpponentStrikeInput);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherTimeToOpponentStrikeInput = matcher;
            }

            return _matcherTimeToOpponentStrikeInput;
        }
    }

    /// <summary>
    /// Matches entities with TouchBegan, index 22. It does not include entities that have only
    /// TouchMoved, TouchHold or TouchEnded.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> TouchBegan {
        get {
            if (_matcherTouchBegan == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.TouchBegan);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherTouchBegan = matcher;
            }

            return _matcherTouchBegan;
        }
    }

    /// <summary>
    /// Matches entities with TouchEnded, index 23.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> TouchEnded {
        get {
            if (_matcherTouchEnded == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.TouchEnded);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherTouchEnded = matcher;
            }

            return _matcherTouchEnded;
        }
    }

    /// <summary>
    /// Matches entities with TouchHold, index 24.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> TouchHold {
        get {
            if (_matcherTouchHold == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.TouchHold);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherTouchHold = matcher;
            }

            return _matcherTouchHold;
        }
    }

    /// <summary>
    /// Matches entities with TouchMoved, index 25.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> TouchMoved {
        get {
            if (_matcherTouchMoved == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.TouchMoved);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherTouchMoved = matcher;
            }

            return _matcherTouchMoved;
        }
    }

    /// <summary>
    /// Matches entities with Waiting, the last index at 26. A component added after it would take
    /// 27 and raise TotalComponents.
    /// </summary>
    public static Entitas.IMatcher<InputEntity> Waiting {
        get {
            if (_matcherWaiting == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.Waiting);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherWaiting = matcher;
            }

            return _matcherWaiting;
        }
    }

    /// <summary>
    /// Builds a matcher that requires every given index. For example,
    /// AllOf(InputComponentsLookup.Tap, InputComponentsLookup.Owner) needs both 19 and 7. The
    /// result is not cached, and componentNames is not set here, unlike the getters above.
    /// </summary>
    public static Entitas.IAllOfMatcher<InputEntity> AllOf(params int[] indices) {
        return Entitas.Matcher<InputEntity>.AllOf(indices);
    }

    /// <summary>
    /// Builds an all-of matcher from existing matchers by merging their indices. For example,
    /// AllOf(InputMatcher.TouchBegan, InputMatcher.Owner) requires indices 22 and 7.
    /// </summary>
    public static Entitas.IAllOfMatcher<InputEntity> AllOf(params Entitas.IMatcher<InputEntity>[] matchers) {
        return Entitas.Matcher<InputEntity>.AllOf(matchers);
    }

    /// <summary>
    /// Accepts entities that have at least one of the given indices. For example, AnyOf(22, 23)
    /// matches a TouchBegan entity, a TouchEnded entity, or one that has both.
    /// </summary>
    public static Entitas.IAnyOfMatcher<InputEntity> AnyOf(params int[] indices) {
        return Entitas.Matcher<InputEntity>.AnyOf(indices);
    }

    /// <summary>
    /// Applies the same at-least-one rule, taking its indices from the given matchers. Each call
    /// returns a new matcher.
    /// </summary>
    public static Entitas.IAnyOfMatcher<InputEntity> AnyOf(params Entitas.IMatcher<InputEntity>[] matchers) {
        return Entitas.Matcher<InputEntity>.AnyOf(matchers);
    }
}
