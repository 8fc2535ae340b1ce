// Stand-in for Unity's networking layer (UnityEngine.Networking.NetworkSystem): the engine's
// own messages that the project reads.
namespace UnityEngine.Networking.NetworkSystem {
  /// <summary>Carries a NetworkError code, as delivered to a MsgType.Error handler.</summary>
  public class ErrorMessage : MessageBase {
    public int errorCode;

    public override void Serialize(NetworkWriter writer) {
      writer.Write((ushort)errorCode);
    }

    public override void Deserialize(NetworkReader reader) {
      errorCode = reader.ReadUInt16();
    }
  }
}
