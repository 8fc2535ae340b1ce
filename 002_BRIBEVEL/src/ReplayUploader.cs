/*
 * Uploads a replay to S3 with a PUT signed by AWS Signature Version 4 and returns the object's
 * URL. The payload hash is computed first because it is both sent as a header and fed into the
 * signature. The Authorization header is then added and the request is made.
 */
using System;
using System.Collections.Generic;

public static class ReplayUploader
{
    public static string Upload(string fileName, byte[] payload)
    {
        // The object key is fileName under tennisclash/replay in the configured bucket.
        string path = string.Format("https://{0}.s3.amazonaws.com/tennisclash/replay/{1}", ServerDefines.AWSS3Bucket, fileName);

        var uri = new Uri(path);
        string payloadHash = AWSSignatureV4_S3.Signers.AWS4SignerBase.ToHexString(AWSSignatureV4_S3.Signers.AWS4SignerBase.CanonicalRequestHashAlgorithm.ComputeHash(payload), true);

        var headers = new Dictionary<string, string>{
            {"X-Amz-Content-SHA256", payloadHash},
            {"X-Amz-Acl", "public-read"},
            {"content-length", payload.Length.ToString()},
            {"content-type", "text/plain"},
        };

        AWSSignatureV4_S3.Signers.AWS4SignerForAuthorizationHeader signer = new AWSSignatureV4_S3.Signers.AWS4SignerForAuthorizationHeader
        {
            EndpointUri = uri,
            HttpMethod = "PUT",
            Service = "s3",
            Region = "us-east-1"
        }; ;

        string authorization = signer.ComputeSignature(headers,
                                                       "",
                                                       payloadHash,
                                                       ServerDefines.AWSS3AccessKey,
                                                       ServerDefines.AWSS3SecretKey);
        // Authorization is added only after signing, since it carries the signature computed over
        // the other headers.
        headers.Add("Authorization", authorization);

        // Make the call to Amazon S3
        AWSSignatureV4_S3.Signers.HttpHelpers.InvokeHttpRequest(uri,
                                        "PUT",
                                        headers,
                                        payload);

        // Returns the URL built up front; this method does not inspect the request's outcome.
        return path;
    }
}
