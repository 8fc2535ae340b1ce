// Stand-in for Unity's networking layer (UnityEngine.Networking): the operation of a sent
// UnityWebRequest. It completes on the player loop's frame after the request is done.
using System.Collections.Generic;

namespace UnityEngine.Networking {
  public class UnityWebRequestAsyncOperation : AsyncOperation {
    static readonly List<UnityWebRequestAsyncOperation> s_Finished = new List<UnityWebRequestAsyncOperation>();

    internal UnityWebRequestAsyncOperation(UnityWebRequest request) {
      webRequest = request;
    }

    public UnityWebRequest webRequest { get; private set; }

    /// <summary>Called on the worker when the request is done.</summary>
    internal void RequestDone() {
      lock (s_Finished) s_Finished.Add(this);
    }

    /// <summary>Called by the player loop once a frame: completes the operations whose request
    /// is done.</summary>
    internal static void UpdateFinished() {
      UnityWebRequestAsyncOperation[] finished;
      lock (s_Finished) {
        finished = s_Finished.ToArray();
        s_Finished.Clear();
      }
      foreach (var op in finished) {
        op.Complete();
      }
    }
  }
}
