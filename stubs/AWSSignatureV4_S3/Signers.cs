// Stand-in for the AWS Signature Version 4 S3 sample signers (AWSSignatureV4_S3.Signers): the
// payload hash is real; the storage service is not reached, so a request is only logged and the
// authorization it carries names the key and scope without a real signature.
using System;
using System.Collections.Generic;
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
            Console.WriteLine("AWSSignatureV4_S3 stand-in: {0} {1} ({2} bytes) not sent", httpMethod, endpointUri, requestBody == null ? 0 : requestBody.Length);
        }
    }
}
