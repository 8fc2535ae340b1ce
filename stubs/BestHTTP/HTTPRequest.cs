// Stand-in for BestHTTP's HTTPRequest: a request handed to System.Net.Http. Its Callback gets the
// response, or a null response when the request fails (no network, refused certificate, ...),
// in a frame of the player loop.
// The project's own BestHTTPTypes.cs defines HTTPMethods and OnRequestFinishedDelegate, which this
// assembly cannot see: MethodType takes any enum value and goes out under its name (Get -> GET),
// and Callback is an Action of the same shape as OnRequestFinishedDelegate.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using BestHTTP.Authentication;

namespace BestHTTP
{
    public class HTTPRequest
    {
        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();

        public HTTPRequest(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; private set; }

        /// <summary>
        /// An HTTPMethods value; unset means GET.
        /// </summary>
        public Enum MethodType { get; set; }

        public byte[] RawData { get; set; }

        public Credentials Credentials { get; set; }

        public X509Certificate ClientCertificate { get; set; }

        public Action<HTTPRequest, HTTPResponse> Callback { get; set; }

        public event Func<HTTPRequest, X509Certificate, X509Chain, bool> CustomCertificationValidator;

        public void SetHeader(string name, string value)
        {
            _headers[name] = value;
        }

        /// <summary>
        /// Sends in the background; the callback runs in a later frame of the player loop.
        /// </summary>
        public HTTPRequest Send()
        {
            HTTPUpdateDelegator.EnsureCreated();
            Task.Run(SendAsync).ContinueWith(task =>
            {
                HTTPResponse response = task.IsCompletedSuccessfully ? task.Result : null;
                HTTPUpdateDelegator.Enqueue(() => Finish(response));
            });
            return this;
        }

        private void Finish(HTTPResponse response)
        {
            if (Callback != null)
            {
                Callback(this, response);
            }
        }

        private async Task<HTTPResponse> SendAsync()
        {
            using (var handler = new HttpClientHandler())
            {
                if (CustomCertificationValidator != null)
                {
                    handler.ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) =>
                    {
                        foreach (Func<HTTPRequest, X509Certificate, X509Chain, bool> validator in CustomCertificationValidator.GetInvocationList())
                        {
                            if (!validator(this, certificate, chain))
                            {
                                return false;
                            }
                        }
                        return true;
                    };
                }
                if (ClientCertificate != null)
                {
                    handler.ClientCertificates.Add(ClientCertificate);
                }
                using (var client = new HttpClient(handler))
                using (var message = new HttpRequestMessage(new HttpMethod(MethodName()), Uri))
                {
                    if (RawData != null)
                    {
                        message.Content = new ByteArrayContent(RawData);
                    }
                    foreach (KeyValuePair<string, string> header in _headers)
                    {
                        if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                        {
                            message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }
                    if (Credentials != null && Credentials.Type != null && Credentials.Type.ToString() == "Basic")
                    {
                        string pair = Credentials.UserName + ":" + Credentials.Password;
                        message.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(pair)));
                    }
                    using (HttpResponseMessage answer = await client.SendAsync(message).ConfigureAwait(false))
                    {
                        byte[] data = await answer.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        return new HTTPResponse((int)answer.StatusCode, data);
                    }
                }
            }
        }

        private string MethodName()
        {
            return MethodType == null ? "GET" : MethodType.ToString().ToUpperInvariant();
        }
    }
}
