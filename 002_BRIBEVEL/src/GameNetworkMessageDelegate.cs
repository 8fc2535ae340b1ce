/// <summary>
/// Callback signature for handling one incoming network message.
/// </summary>
public delegate void GameNetworkMessageDelegate(INetworkMessage netMsg);
