/// <summary>
/// Connection event callbacks; the connect error gets only an int id, and the other errors get a
/// connection and a byte code.
/// </summary>
public delegate void OnConnectErrorDelegate(int connectionId, byte error);
public delegate void OnConnectedDelegate(INetworkConnection conn);
public delegate void OnDataErrorDelegate(INetworkConnection conn, byte error);
public delegate void OnDisconnectErrorDelegate(INetworkConnection conn, byte error);
public delegate void OnDisconnectedDelegate(INetworkConnection conn);
