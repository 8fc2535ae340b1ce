/*
 * Converts a match replay to a byte array and back with Unity's NetworkWriter and NetworkReader.
 * The format has no field tags: Serialize writes the app version, the hash, the match data, each
 * profile with its items and physics attributes, and then each input, so Parse must read the same
 * fields in the same order and with the same sizes. Parse first compares the stored version and
 * hash with the running build and, on a mismatch, returns a replay carrying only those two
 * strings. Element counts are checked against the buffer size before any array is built.
 */
using UnityEngine;
using UnityEngine.Networking;

public static class ReplaySerializer
{
    public static byte[] Serialize(Replay replay)
    {
        NetworkWriter writer = new NetworkWriter();

        writer.Write(replay.AppVersion);
        writer.Write(replay.Hash);

        // Match data
        writer.Write(replay.MatchData.seed);
        writer.Write(replay.MatchData.timeScale);
        writer.Write(replay.MatchData.matchId);
        writer.Write(replay.MatchData.tourId);
        // Profile and item counts are written as 16-bit values, and the cast keeps only the low 16
        // bits: 40000 profiles would become -25536, which CheckLength rejects when parsing.
        writer.Write((short)replay.MatchData.profiles.Length);

        foreach (var profile in replay.MatchData.profiles)
        {
            writer.Write(profile.id);
            writer.Write(profile.playerId);
            // Team is written as a short so that Parse can read it with ReadInt16 and cast it back
            // to Team.
            writer.Write((short)profile.team);
            writer.Write(profile.name);
            writer.Write(profile.trophies);
            writer.Write((short)profile.equippedItems.Length);

            foreach (var item in profile.equippedItems)
            {
                writer.Write(item.Id);
                writer.Write((short)item.Level);
            }

            // Physics attributes
            writer.Write(profile.attributes.Stamina);
            writer.Write(profile.attributes.MaxShotSpeed);
            writer.Write(profile.attributes.CharacterSpeed);
            writer.Write(profile.attributes.ResponseTime);
            // Recover time attributes
            writer.Write(profile.attributes.RecoverTimeAttributes.MaxRecoverTime);
            writer.Write(profile.attributes.RecoverTimeAttributes.MinRecoverTime);
            writer.Write(profile.attributes.RecoverTimeAttributes.ReceiveTimeSurplusThreshold);
            writer.Write(profile.attributes.RecoverTimeAttributes.RadiusThreshold);
            writer.Write(profile.attributes.Height);
            writer.Write(profile.attributes.Reach);
            writer.Write(profile.attributes.LeftHanded);
            writer.Write(profile.attributes.ForehandAttributes.Power);
            writer.Write(profile.attributes.ForehandAttributes.Accuracy);
            writer.Write(profile.attributes.BackhandAttributes.Power);
            writer.Write(profile.attributes.BackhandAttributes.Accuracy);
            writer.Write(profile.attributes.ServeAttributes.Power);
            writer.Write(profile.attributes.ServeAttributes.Accuracy);
            writer.Write(profile.attributes.VolleyAttributes.Power);
            writer.Write(profile.attributes.VolleyAttributes.Accuracy);
            writer.Write(profile.attributes.BallScoreAttributes.ReceivingAngleScoreConstant);
            writer.Write(profile.attributes.BallScoreAttributes.ReceivingInputScoreConstant);
            // Parse reads the four curve types with ReadInt16, so these values must serialize as
            // 16-bit for the fields after them to line up.
            writer.Write(profile.attributes.BallScoreAttributes.ScoreByBallSpeedCurveType);
            writer.Write(profile.attributes.BallScoreAttributes.ScoreByBallHeightCurveType);
            writer.Write(profile.attributes.BallScoreAttributes.ScoreByBallDistanceCurveType);
            writer.Write(profile.attributes.BallScoreAttributes.ScoreByHandicapTimeCurveType);
        }

        // Unlike the profile count, the input count is written as a full 32-bit int and read back
        // with ReadInt32.
        writer.Write(replay.Inputs.Length);

        foreach (var input in replay.Inputs)
        {
            writer.Write(input.tick);
            writer.Write((short)input.type);
            // Writing a MessageBase makes the message serialize its own fields; Parse picks the
            // matching component type from the type value written just before it.
            writer.Write(input.message);
        }

        return writer.ToArray();
    }

    public static Replay Parse(
        byte[] buffer,
        string localHash)
    {
        NetworkReader reader = new NetworkReader(buffer);

        string appVersion = reader.ReadString();
        string hash = reader.ReadString();

        // && binds tighter than ||, so the hash is compared only when localHash is non-null, while
        // the app version is always compared. For example, a null localHash with matching versions
        // parses fully, but a differing version returns early with default match data and null
        // inputs, leaving the rest of the buffer unread.
        if (localHash != null && hash != localHash || Application.version != appVersion)
        {
            return new Replay(
                appVersion,
                hash,
                default(BasicMatchData),
                null);
        }
        
        // This holds the match seed, which Serialize writes first; it becomes the first
        // BasicMatchData argument below.
        var matchData = reader.ReadInt32();
        var timeScale = reader.ReadSingle();
        var matchId = reader.ReadString();
        var tourId = reader.ReadString();
        var profileLength = reader.ReadInt16();
        // The count is checked before allocation, so a corrupt count throws FormatException
        // instead of creating an oversized or negative-length array.
        CheckLength(profileLength, buffer);

        var profiles = new BasicGameplayProfile[profileLength];

        for (int i = 0; i < profileLength; i++)
        {
            var id = reader.ReadInt16();
            var playerId = reader.ReadString();
            var team = (Team)reader.ReadInt16();
            var name = reader.ReadString();
            var trophies = reader.ReadInt32();
            var equippedItemsLength = reader.ReadInt16();
            CheckLength(equippedItemsLength, buffer);
            var equippedItems = new ServerItem[equippedItemsLength];

            for (int j = 0; j < equippedItemsLength; j++)
            {
                // C# evaluates arguments left to right, so the item's string is read before its
                // level, which matches the write order.
                equippedItems[j] = new ServerItem(
                    reader.ReadString(),
                    reader.ReadInt16());
            }

            // Object initializer members are assigned in textual order, so the reads below consume
            // the stream in the order Serialize wrote it. The nested braces set members on the
            // existing sub-attribute values rather than creating new ones.
            var attributes = new PhysicsAttributes
            {
                Stamina = reader.ReadSingle(),
                MaxShotSpeed = reader.ReadSingle(),
                CharacterSpeed = reader.ReadSingle(),
                ResponseTime = reader.ReadSingle(),
                RecoverTimeAttributes=
                {
                    MaxRecoverTime = reader.ReadSingle(),
                    MinRecoverTime = reader.ReadSingle(),
                    ReceiveTimeSurplusThreshold = reader.ReadSingle(),
                    RadiusThreshold = reader.ReadSingle(),
                },
                Height = reader.ReadSingle(),
                Reach = reader.ReadSingle(),
                LeftHanded = reader.ReadBoolean(),
                ForehandAttributes =
                {
                    Power =  reader.ReadSingle(),
                    Accuracy = reader.ReadSingle(),
                },
                BackhandAttributes =
                {
                    Power = reader.ReadSingle(),
                    Accuracy = reader.ReadSingle(),
                },
                ServeAttributes =
                {
                    Power = reader.ReadSingle(),
                    Accuracy = reader.ReadSingle(),
                },
                VolleyAttributes =
                {
                    Power = reader.ReadSingle(),
                    Accuracy = reader.ReadSingle(),
                },
                BallScoreAttributes =
                {
                    ReceivingAngleScoreConstant = reader.ReadSingle(),
                    ReceivingInputScoreConstant = reader.ReadSingle(),
                    ScoreByBallSpeedCurveType = reader.ReadInt16(),
                    ScoreByBallHeightCurveType = reader.ReadInt16(),
                    ScoreByBallDistanceCurveType = reader.ReadInt16(),
                    ScoreByHandicapTimeCurveType = reader.ReadInt16()
                }
            };
            // Logs the attributes of every parsed profile before the profile is built.
            Logger.Log(attributes);

            profiles[i] = new BasicGameplayProfile(
                id,
                playerId,
                team,
                name,
                trophies,
                equippedItems,
                attributes);
        }

        var inputsLength = reader.ReadInt32();
        CheckLength(inputsLength, buffer);
        var inputs = new Replay.Input[inputsLength];

        for (int i = 0; i < inputsLength; i++)
        {
            var tick = reader.ReadInt32();
            // For a class type this default is null, so an input type not listed below keeps a
            // null message and reads no message bytes.
            MessageBase message = default(MessageBase);
            var inputType = (InputMessageType)reader.ReadInt16();

            switch (inputType)
            {
                case InputMessageType.MoveInput:
                    message = reader.ReadMessage<MoveInputComponent>();
                    break;
                case InputMessageType.StrokeInput:
                    message = reader.ReadMessage<StrokeInputComponent>();
                    break;
                case InputMessageType.ThrowInput:
                    message = reader.ReadMessage<ThrowInputComponent>();
                    break;
                case InputMessageType.ReceiveBallInput:
                    message = reader.ReadMessage<ReceiveBallInputComponent>();
                    break;
                case InputMessageType.TimeToOpponentStrikeInput:
                    message = reader.ReadMessage<TimeToOpponentStrikeInputComponent>();
                    break;
                case InputMessageType.EmojiInput:
                    message = reader.ReadMessage<EmojiInputComponent>();
                    break;
                case InputMessageType.ForfeitInput:
                    message = reader.ReadMessage<ForfeitInputComponent>();
                    break;
                default:
                    break;
            }

            inputs[i] = new Replay.Input(
                tick,
                inputType,
                message);
        }

        // BasicMatchData takes matchId before timeScale, an order that differs from the stream
        // order.
        return new Replay(
            appVersion,
            hash,
            new BasicMatchData(
                matchData,
                matchId,
                timeScale,
                tourId,
                profiles
            ),
            inputs);
    }

    // Every element takes at least one byte, so a count can never exceed the buffer size.
    private static void CheckLength(int length, byte[] buffer)
    {
        // A 100-byte buffer accepts counts from 0 to 100; 101, or any negative count such as a
        // 16-bit count read back as -1, throws.
        if (length < 0 || length > buffer.Length)
        {
            throw new System.FormatException("Invalid element count in replay data: " + length);
        }
    }
}
