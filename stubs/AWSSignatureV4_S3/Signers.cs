// Stand-in for the AWS Signature Version 4 S3 sample signers (AWSSignatureV4_S3.Signers): the
// payload hash is real; the authorization a request carries names the key and scope without a real
// signature. The storage service is this machine: a PUT stores its body under S3/<host>/<path> in
// Application.persistentDataPath, where a later download of the same address finds it (see
// StoredPath, which the UnityWebRequest stand-in asks), as does a download of the storage's public
// address in front of that bucket (PublicAddresses).
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace AWSSignatureV4_S3.Signers
{
    public abstract class AWS4SignerBase
    {
        public static HashAlgorithm CanonicalRequestHashAlgorithm = SHA256.Create();

        public Uri EndpointUri { get; set; }
        public string HttpMethod { get; set; }
        public string Service { get; set; }
        public string Region { get; set; }

        public static string ToHexString(byte[] data, bool lowercase)
        {
            var text = new StringBuilder(data.Length * 2);
            foreach (byte b in data)
            {
                text.Append(b.ToString(lowercase ? "x2" : "X2"));
            }
            return text.ToString();
        }
    }

    public class AWS4SignerForAuthorizationHeader : AWS4SignerBase
    {
        public string ComputeSignature(IDictionary<string, string> headers, string queryParameters, string bodyHash,
            string awsAccessKey, string awsSecretKey)
        {
            var signedHeaders = new List<string>();
            foreach (var header in headers.Keys)
            {
                signedHeaders.Add(header.ToLowerInvariant());
            }
            signedHeaders.Sort(StringComparer.Ordinal);
            string scope = string.Format("{0:yyyyMMdd}/{1}/{2}/aws4_request", DateTime.UtcNow, Region, Service);
            return string.Format("AWS4-HMAC-SHA256 Credential={0}/{1}, SignedHeaders={2}, Signature=",
                awsAccessKey, scope, string.Join(";", signedHeaders));
        }
    }

    public static class HttpHelpers
    {
        public static void InvokeHttpRequest(Uri endpointUri, string httpMethod, IDictionary<string, string> headers, byte[] requestBody)
        {
            string path = StoredPath(endpointUri.OriginalString);
            if (httpMethod != "PUT" || path == null)
            {
                Console.WriteLine("AWSSignatureV4_S3 stand-in: {0} {1} not served", httpMethod, endpointUri);
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, requestBody ?? new byte[0]);
            Console.WriteLine("AWSSignatureV4_S3 stand-in: {0} {1} ({2} bytes) stored in {3}", httpMethod, endpointUri, requestBody == null ? 0 : requestBody.Length, path);
        }

        /// <summary>The storage's public addresses (host), each in front of a bucket's address: the
        /// replays that the match server uploads to its bucket are read by the game (ReplayPlayer) from
        /// the replay storage's public address.</summary>
        internal static readonly Dictionary<string, string> PublicAddresses = new Dictionary<string, string>
        {
            { "replay-storage.example", "replays.s3.amazonaws.com" },
        };

        /// <summary>The file that holds the object of a storage address (https://[bucket.]s3.amazonaws.com/...,
        /// or a public address in front of a bucket), else null.</summary>
        internal static string StoredPath(string url)
        {
            Uri uri;
            string bucketHost = null;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !(uri.Host == "s3.amazonaws.com" || uri.Host.EndsWith(".s3.amazonaws.com") || PublicAddresses.TryGetValue(uri.Host, out bucketHost)))
            {
                return null;
            }
            string key = Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/');
            if (key.Length == 0 || Array.Exists(key.Split('/'), part => part == ".." || part == "."))
            {
                return null;
            }
            return Path.Combine(UnityEngine.Application.persistentDataPath, "S3", bucketHost ?? uri.Host.TrimStart('.'), key);
        }
    }
}
