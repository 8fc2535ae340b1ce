/*
 * Sends HTTP requests through BestHTTP with a bundled client certificate, and accepts a server
 * only when its public key matches one of the bundled server certificates. Get, Post, Put and
 * Patch all build the request in CreateRequest and send it through GetResponse. GetResponse
 * attaches the validator and client certificate and wraps the reply in a Response. Dictionary
 * bodies are serialized as a flat JSON object of string values. Completed requests, rejected
 * certificates and the missing-certificate case are reported to a lazily created Monitor.
 */
using System;
using System.Linq;
using BestHTTP;
using BestHTTP.Authentication;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using UnityEngine;

namespace BRIBEVEL.Modules
{
    public static class SecureNetworking
    {
        /// <summary>
        /// Resource paths of the server certificates whose public keys are accepted. This field
        /// must stay declared above m_certificates, because static initializers run in textual
        /// order.
        /// </summary>
        static string[] m_certificatesPaths = new string[]
            {
                "Certificates/bribevel.cer",
                "Certificates/bribevel_test_ca.cer"
            };
        private const string m_certificatesClientPath = "Certificates/client.p12";
        private static Monitor _monitor;

        /// <summary>
        /// Built when the class is first used. A missing resource makes Resources.Load return null
        /// and type initialization fail, after which every call into this class throws
        /// TypeInitializationException.
        /// </summary>
        static IList<X509Certificate> m_certificates =
            m_certificatesPaths.Select(cp => new X509Certificate(Resources.Load<TextAsset>(cp).bytes)).ToArray();

        /// <summary>
        /// PKCS#12 client certificate loaded with its password. MachineKeySet keeps the private key
        /// in the machine key store, and Exportable allows exporting it.
        /// </summary>
        static X509Certificate m_certificatesClient =
            new X509Certificate(Resources.Load<TextAsset>(m_certificatesClientPath).bytes, "CLIENT_CERTIFICATE_PASSWORD",
                X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable);

        public static void Get(string url, string path, string login = null, string password = null,
            Action<Response> callback = null, NameValueCollection queryParameters = null)
        {
            GetResponse(CreateRequest(url, path, HTTPMethods.Get, login, password, null, queryParameters), callback);
        }

        public static void Post(string url, string path, string login = null, string password = null, byte[] data = null,
            Action<Response> callback = null, NameValueCollection queryParameters = null)
        {
            var request = CreateRequest(url, path, HTTPMethods.Post, login, password, data, queryParameters);
            request.RawData = data;
            GetResponse(request, callback);
        }

        public static void Put(string url, string path, string login = null, string password = null,
            IDictionary<string, string> parameters = null, Action<Response> callback = null,
            NameValueCollection queryParameters = null)
        {
            // The dictionary becomes the JSON body; a null dictionary gives {}.
            byte[] data = DictionaryToDataArray(parameters);

            GetResponse(CreateRequest(url, path, HTTPMethods.Put, login, password, data, queryParameters), callback);
        }

        public static void Patch(string url, string path, string login = null, string password = null,
            IDictionary<string, string> parameters = null, Action<Response> callback = null,
            NameValueCollection queryParameters = null)
        {
            byte[] data = DictionaryToDataArray(parameters);

            GetResponse(CreateRequest(url, path, HTTPMethods.Patch, login, password, data, queryParameters), callback);
        }

        public static void Post(string url, string path, string login = null, string password = null,
            IDictionary<string, string> parameters = null, Action<Response> callback = null,
            NameValueCollection queryParameters = null)
        {
            // Serializes the dictionary and delegates to the byte-array overload.
            byte[] data = DictionaryToDataArray(parameters);
            Post(url, path, login, password, data, callback, queryParameters);
        }

        /// <summary>
        /// Builds the body by string concatenation, in the dictionary's enumeration order. For
        /// example, a=1 and b=say "hi" become {"a":"1","b":"say \"hi\""}. Every value is emitted as
        /// a JSON string, numbers included.
        /// </summary>
        static byte[] DictionaryToDataArray(IDictionary<string, string> parameters)
        {
            string paramString = string.Empty;
            if (parameters != null)
            {
                foreach (var param in parameters)
                {
                    if (!string.IsNullOrEmpty(paramString))
                    {
                        paramString += ",";
                    }
                    paramString += "\"" + EscapeJsonString(param.Key) + "\":\"" + EscapeJsonString(param.Value) + "\"";
                }
            }
            return Encoding.UTF8.GetBytes("{" + paramString + "}");
        }

        private static string EscapeJsonString(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            var builder = new StringBuilder();
            foreach (char c in value)
            {
                if (c == '"' || c == '\\')
                {
                    builder.Append('\\').Append(c);
                }
                else if (c < 0x20)
                {
                    builder.Append("\\u").Append(((int)c).ToString("x4"));
                }
                else
                {
                    builder.Append(c);
                }
            }
            return builder.ToString();
        }

        static void GetResponse(HTTPRequest request, Action<Response> callback)
        {
            // Certificate
            if (m_certificates != null && m_certificates.Count > 0)
            {
                // Validation is attached per request, replacing normal chain checks with the
                // public-key comparison in CustomCerticateValidator.
                request.CustomCertificationValidator += CustomCerticateValidator;
            }
            else
            {
                // Without bundled server keys the request is never sent, and the exception reaches
                // the caller synchronously.
                LogMonitorEvent("noServerCertificates");
                throw new Exception("SecureNetwokring Exception: No server certificates found. Cannot verify server!");
            }

            if (m_certificatesClient != null)
            {
                // Attached to every request so the server can authenticate this client.
                request.ClientCertificate = m_certificatesClient;
            }

            // Taken before Send so the logged duration covers the whole round trip.
            DateTime sentTime = AppDateTime.UtcNow;

            request.Callback = (HTTPRequest originalRequest, HTTPResponse response) =>
            {
                // The caller gets null when no response object is delivered. Its callback runs
                // before the request is logged.
                if (callback != null)
                {
                    callback(response == null ? null : new Response(response.StatusCode, response.Data));
                }

                Dictionary<string, string> parameters = new Dictionary<string, string>();

                parameters.Add("url", originalRequest.Uri.AbsoluteUri);
                parameters.Add("method", originalRequest.MethodType.ToString());
                parameters.Add("statusCode", response == null ? "null" : response.StatusCode.ToString());

                TimeSpan duration = AppDateTime.UtcNow - sentTime;

                parameters.Add("duration", ((int)duration.TotalMilliseconds).ToString());

                // Raw body size in bytes, so it is absent for GET requests, which are built
                // without content.
                if (originalRequest.RawData != null)
                {
                    parameters.Add("contentLength", originalRequest.RawData.Length.ToString());
                }

                LogMonitorEvent("request", parameters);
            };

            // Send the request
            request.Send();
        }

        /// <summary>
        /// Status code and body of one reply, with text and texture views computed on first read.
        /// </summary>
        public class Response
        {
            public Response(int statusCode, byte[] data)
            {
                Data = data;
                StatusCode = statusCode;
            }

            public byte[] Data { get; private set; }

            public int StatusCode { get; private set; }

            public bool IsSuccess
            {
                get
                {
                    // 2xx or 304 Not Modified count as success: 204 and 304 pass, while 301 and
                    // 404 fail.
                    return StatusCode >= 200 && StatusCode < 300 || StatusCode == 304;
                }
            }

            string dataAsText = null;
            public string DataAsText
            {
                get
                {
                    if (Data == null)
                    {
                        return string.Empty;
                    }

                    // An empty decoded string is not cached, so an empty body is decoded again on
                    // each read.
                    if (!string.IsNullOrEmpty(dataAsText))
                    {
                        return dataAsText;
                    }

                    return dataAsText = Encoding.UTF8.GetString(Data, 0, Data.Length);
                }
            }

            Texture2D texture = null;
            public Texture2D DataAsTexture2D
            {
                get
                {
                    if (Data == null)
                    {
                        return null;
                    }

                    if (texture != null)
                    {
                        return texture;
                    }

                    // Created at 0x0 because LoadImage resizes the texture to the image. The
                    // result is cached, so every caller shares one texture object.
                    texture = new Texture2D(0, 0, TextureFormat.ARGB32, false);
                    texture.LoadImage(Data);
                    return texture;
                }
            }

        }

        /// <summary>
        /// Joins url and path with exactly one slash. For example, a base without a trailing slash
        /// plus path "/config/" gives base + "/config". Trailing slashes are trimmed only when the
        /// path starts with '/'.
        /// </summary>
        static HTTPRequest CreateRequest(string url, string path, HTTPMethods method, string login = null,
            string password = null, byte[] content = null, NameValueCollection queryParameters = null)
        {
            if (!url.EndsWith('/'.ToString()))
            {
                url += '/';
            }

            if (path.StartsWith('/'.ToString()))
            {
                path = path.TrimStart('/');
                path = path.TrimEnd('/');
            }

            if (queryParameters != null)
            {
                // Each key expands to one pair per value; null or empty values are dropped, and
                // keys and values are percent-escaped. For example, region=[en, ""] plus
                // lib_v=2.1.0 yields region=en&lib_v=2.1.0.
                var queryParametersList =
                    queryParameters.AllKeys.SelectMany(key => queryParameters.GetValues(key) ?? new string[0], (key, value) => new { key, value }).Where(a => !string.IsNullOrEmpty(a.value)).Select(
                        a =>
                            $"{Uri.EscapeDataString(a.key)}={Uri.EscapeDataString(a.value)}").ToArray();
                path += "?" + string.Join("&", queryParametersList);
            }

            var request = new HTTPRequest(new Uri(url + path))
            {
                MethodType = method
            };

            // The JSON content type is set on every request, GET included.
            request.SetHeader("Content-Type", "application/json; charset=UTF-8");

            // Basic authentication is added only when both login and password are non-empty;
            // otherwise the request goes out without credentials.
            if (!string.IsNullOrEmpty(login) && !string.IsNullOrEmpty(password))
            {
                request.Credentials =
                    new Credentials(AuthenticationTypes.Basic, login, password);
            }

            if (content != null)
            {
                request.RawData = content;
            }

            return request;
        }

        /// <summary>
        /// Rejects the certificate when its subject and issuer common names match. Otherwise it
        /// accepts the certificate only if its public key bytes equal those of one of the bundled
        /// server certificates. The chain argument is not read, so the decision rests on the key
        /// match alone.
        /// </summary>
        static bool CustomCerticateValidator(HTTPRequest serverRequest, X509Certificate serverCertificate,
            X509Chain chain)
        {
            var serverCertSubject = GetSubjectCommonName(serverCertificate.Subject);
            var serverCertIssuer = GetSubjectCommonName(serverCertificate.Issuer);

            // check self sign certificate
            if (serverCertSubject == serverCertIssuer)
            {
                LogMonitorEvent("selfSignedCertificate");
                return false;
            }

            // check other certs

            var serverPublicKey = serverCertificate.GetPublicKey();
            // Compares raw public key bytes. A reissued server certificate with the same key still
            // passes, while a new key needs a new bundled certificate.
            if (m_certificates != null && m_certificates.Any(c => serverPublicKey.SequenceEqual(c.GetPublicKey())))
            {
                return true;
            }

            LogMonitorEvent("certificateDenied");

            return false;
        }

        /// <summary>
        /// Splits the distinguished name on commas and returns the text after the last '=' of the
        /// first part containing CN=; for example, CN=host, O=Org gives host. First throws when no
        /// part contains CN=.
        /// </summary>
        private static string GetSubjectCommonName(string subject)
        {
            var subjectParams = subject.Split(',');
            if (subjectParams.Length == 0)
            {
                return null;
            }

            return subjectParams.First(s => s.Contains("CN=")).Split('=').LastOrDefault();
        }

        /// <summary>
        /// Creates the shared Monitor under the name SecureNetworking on first use. Callers may
        /// pass no parameters.
        /// </summary>
        static void LogMonitorEvent(string eventId, IDictionary<string, string> parameters = null)
        {
            if (_monitor == null)
            {
                _monitor = new Monitor("SecureNetworking");
            }
            _monitor.LogEvent(eventId, parameters);
        }
    }
}
