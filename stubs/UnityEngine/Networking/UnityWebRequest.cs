// Stand-in for Unity's networking layer (UnityEngine.Networking): UnityWebRequest and its
// download handlers. Requests really run, on a worker: http(s) through System.Net.Http, file
// paths from the disk. A failed request ends as the engine's does, with isNetworkError or
// isHttpError and error set. The request's isDone turns true on the worker; its operation
// completes (isDone, then the completed callbacks) on the next frame of the player loop (see
// NetworkUpdater).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking {
  public class UnityWebRequest : IDisposable {
    /// <summary>
    /// Unity's request timeout defaults to none. In this stub every http(s) request shares one
    /// client with a fixed 30-second limit, and going past it ends as a network error, "Request
    /// timeout".
    /// </summary>
    static readonly HttpClient s_Http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

    volatile bool m_IsDone;
    UnityWebRequestAsyncOperation m_Operation;

    public UnityWebRequest(string url, string method) {
      this.url = url;
      this.method = method;
    }

    public static UnityWebRequest Get(string uri) {
      return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };
    }

    public string url { get; set; }
    public string method { get; set; }
    public DownloadHandler downloadHandler { get; set; }
    public long responseCode { get; private set; }
    public string error { get; private set; }
    public bool isNetworkError { get; private set; }
    public bool isHttpError { get; private set; }
    public bool isDone { get { return m_IsDone; } }

    public UnityWebRequestAsyncOperation SendWebRequest() {
      if (m_Operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; create a new one");
      m_Operation = new UnityWebRequestAsyncOperation(this);
      NetworkUpdater.Ensure();
      Task.Run(Run);
      return m_Operation;
    }

    async Task Run() {
      // An address of the storage service stand-in (AWSSignatureV4_S3) is read from where it stored it.
      string url = AWSSignatureV4_S3.Signers.HttpHelpers.StoredPath(this.url) ?? this.url;
      byte[] data = null;
      try {
        Uri uri;
        if (Path.IsPathRooted(url) || (Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsFile)) {
          string path = Path.IsPathRooted(url) ? url : new Uri(url).LocalPath;
          if (File.Exists(path)) {
            data = File.ReadAllBytes(path);
            responseCode = 200;
          } else {
            Fail(true, "Cannot connect to destination host");
          }
        } else {
          using (var request = new HttpRequestMessage(new HttpMethod(method), url))
          using (var response = await s_Http.SendAsync(request).ConfigureAwait(false)) {
            responseCode = (long)response.StatusCode;
            data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
            if (responseCode >= 400) Fail(false, "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase);
          }
        }
      } catch (HttpRequestException e) {
        Fail(true, e.InnerException != null ? e.InnerException.Message : e.Message);
      } catch (TaskCanceledException) {
        Fail(true, "Request timeout");
      } catch (Exception e) {
        Fail(true, e.Message);
      }
      if (downloadHandler != null) downloadHandler.Receive(data ?? new byte[0]);
      m_IsDone = true;
      m_Operation.RequestDone();
    }

    void Fail(bool network, string message) {
      isNetworkError = network;
      isHttpError = !network;
      error = message;
    }

    public void Dispose() {
      downloadHandler = null;
    }
  }

  public static class UnityWebRequestAssetBundle {
    public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc) {
      return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerAssetBundle(uri, version, crc) };
    }
  }

  public abstract class DownloadHandler {
    byte[] m_Data;

    internal virtual void Receive(byte[] data) {
      m_Data = data;
    }

    public byte[] data { get { return m_Data; } }

    public string text { get { return m_Data == null ? null : Encoding.UTF8.GetString(m_Data); } }
  }

  public class DownloadHandlerBuffer : DownloadHandler {
  }

  /// <summary>
  /// This stub ignores url, version and crc and never loads a bundle. assetBundle stays null, so
  /// GetContent always returns null, while Unity gives the bundle it downloaded.
  /// </summary>
  public class DownloadHandlerAssetBundle : DownloadHandler {
    public DownloadHandlerAssetBundle(string url, uint version, uint crc) {
    }

    public static AssetBundle GetContent(UnityWebRequest www) {
      var handler = www.downloadHandler as DownloadHandlerAssetBundle;
      return handler == null ? null : handler.assetBundle;
    }

    public AssetBundle assetBundle { get; private set; }
  }
}
