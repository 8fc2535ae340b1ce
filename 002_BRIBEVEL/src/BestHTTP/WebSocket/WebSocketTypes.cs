/*
 * Callback signatures for the WebSocket client, each taking the WebSocket that raised it, plus the
 * extension contract that adds to the handshake request, parses the handshake response and
 * transforms frame bytes.
 */
using System;
using BestHTTP.WebSocket.Frames;

namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketBinaryDelegate(WebSocket webSocket, byte[] data);
    public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, ushort code, string message);
    public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, Exception ex);
    public delegate void OnWebSocketErrorDescriptionDelegate(WebSocket webSocket, string reason);
    public delegate void OnWebSocketIncompleteFrameDelegate(WebSocket webSocket, WebSocketFrameReader frame);
    public delegate void OnWebSocketMessageDelegate(WebSocket webSocket, string message);
    public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);
}

namespace BestHTTP.WebSocket.Extensions
{
    public interface IExtension
    {
        void AddNegotiation(HTTPRequest request);
        bool ParseNegotiation(WebSocketResponse resp);
        /// <summary>
        /// GetFrameHeader takes the header byte built so far and returns the byte to use; Encode
        /// and Decode turn frame payloads into transformed bytes.
        /// </summary>
        byte GetFrameHeader(WebSocketFrame writer, byte inFlag);
        byte[] Encode(WebSocketFrame writer);
        byte[] Decode(byte header, byte[] data);
    }
}
