/// <summary>
/// Shows a text message during gameplay, styled by a UIMessageType value.
/// </summary>
public interface IGameplayMessageInterface
{
    void ShowMessage(string message, UIMessageType messageType);
}
