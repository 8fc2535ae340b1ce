/*
 * Serializes BallScoreCalculator.ScoreVariables for UNet messages. The writer emits four floats,
 * and the reader reads them back into a new value in the same order.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Unity
{
    public class GeneratedNetworkCode
    {
        public static void _WriteScoreVariables_BallScoreCalculator(NetworkWriter writer, BallScoreCalculator.ScoreVariables value)
        {
            // Write order is stroke distance, ball speed at stroke, ball height, then handicap
            // time; the reader must use the same order, or each field gets the wrong value.
            writer.Write(value.StrokeDistance);
            writer.Write(value.BallSpeedAtStrokePosition);
            writer.Write(value.BallHeight);
            writer.Write(value.HandicapTime);
        }
        
        public static BallScoreCalculator.ScoreVariables _ReadScoreVariables_BallScoreCalculator(NetworkReader reader)
        {
            var value = new BallScoreCalculator.ScoreVariables();
            // Reads the four floats back in the order they were written; for example, written
            // values 3, 12, 1.5 and 0.2 come back as distance 3, speed 12, height 1.5 and handicap
            // 0.2.
            value.StrokeDistance = reader.ReadSingle();
            value.BallSpeedAtStrokePosition = reader.ReadSingle();
            value.BallHeight = reader.ReadSingle();
            value.HandicapTime = reader.ReadSingle();
            return value;
        }
        
    }
}
