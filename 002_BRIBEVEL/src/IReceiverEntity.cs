/// <summary>
/// Entity with a settable isReceiver flag, read and written directly.
/// </summary>
public interface IReceiverEntity {

    bool isReceiver { get; set; }
}
